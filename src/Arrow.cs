/*
 * Scrolls the material's texture leftward, easing its x offset toward -2 each frame, and schedules
 * the object's destruction after LifeSpan seconds; the offset captured in Awake is restored
 * whenever the object is enabled.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float TextureSpeed = 0.5f;

    public float LifeSpan = 1.2f;

    private Vector3 MainTextureOffset;

    private void Awake()
    {
        MainTextureOffset = renderer.material.mainTextureOffset;
    }

    private void OnEnable()
    {
        renderer.material.mainTextureOffset = MainTextureOffset;
    }

    private void Update()
    {
        Vector3 mainTextureOffset = renderer.material.mainTextureOffset;
        // The step is a fraction of the remaining gap, so the scrolling slows as it nears -2.
        renderer.material.mainTextureOffset = new Vector3(Mathf.Lerp(mainTextureOffset.x, -2f, Time.deltaTime * TextureSpeed), mainTextureOffset.y, mainTextureOffset.z);

        if (LifeSpan > 0f)
        {
            Destroy(gameObject, LifeSpan);
        }
    }
}
