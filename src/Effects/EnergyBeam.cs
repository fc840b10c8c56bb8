/*
 * Draws a beam from an emitter transform to a target unit with a two-point LineRenderer and moves
 * the muzzle and flare particle effects to its ends. Initialize must run before Play or the first
 * Update, because both read the emitter and target it stores. Play places the ends and sets the
 * texture tiling once; Update then tracks both ends each frame, scrolls the texture, and
 * deactivates the object when either unit is null or dead.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class EnergyBeam : MonoBehaviour, IEffect
    {
        private const float BeamScale = 0.5f;
        private const float UVTime = -6f;

        public ParticleSystemEffect Flare;
        public ParticleSystemEffect Muzzle;
        private float InitialUVOffset;
        
        private IUnit Owner;
        private IUnit Target;
        private Transform EmmiterTransform;
        private LineRenderer LineRenderer;
        private int BodyMask;

        private void Awake()
        {
            this.LineRenderer = this.GetComponent<LineRenderer>();
            // A random start offset keeps beams that are created together from scrolling in step.
            this.InitialUVOffset = Random.Range(0f, 5f);            
        }

        private void Update()
        {
            if (this.Owner.IsNullOrNotAlive() || this.Target.IsNullOrNotAlive())
            {
                this.gameObject.SetActive(false);
                return;
            }

            Vector3 aFrom = this.EmmiterTransform.position;
            Vector3 aTo = this.Target.GetClosestAimPoint(aFrom);

            float distance = Vector3.Distance(aFrom, aTo);
            Vector3 dir = (aTo - aFrom).normalized;
            RaycastHit hit;
            Ray ray = new Ray(aFrom, dir);
            // Only colliders on BodyMask are tested; the end moves to the hit point only when the
            // hit belongs to the target, so the beam stops at its surface and not at the aim
            // point.
            if (Physics.Raycast(ray, out hit, distance, this.BodyMask))
            {
                IUnit unit = hit.collider.gameObject.GetComponentAs<IUnit>();
                if (unit == this.Target)
                {
                    aTo = hit.point;
                }
            }

            this.Muzzle.transform.position = aFrom;
            this.Flare.transform.position = aTo;

            this.LineRenderer.SetPosition(0, aFrom);
            this.LineRenderer.SetPosition(1, aTo);

            // The offset falls by 6 per second: at Time.time 2 with an initial offset of 1.5 it is
            // 2 × -6 + 1.5 = -10.5.
            this.LineRenderer.material.SetTextureOffset(
                "_MainTex",
                new Vector2(Time.time * UVTime + this.InitialUVOffset, 0f));
        }

        public void Initialize(IUnit owner, IUnit target, Transform emmiter)
        {
            this.Owner = owner;
            this.Target = target;
            this.EmmiterTransform = emmiter;            
            // Player-owned beams test layer 17 and all others layer 16; for example 1 << 17 =
            // 131072.
            var layerIndex = owner.Fraction == Fractions.Player ? 17 : 16;
            this.BodyMask = 1 << layerIndex;
        }

        public void Play()
        {
            Vector3 aFrom = this.EmmiterTransform.position;
            Vector3 aTo = this.Target.GetClosestAimPoint(aFrom);
            this.LineRenderer.SetPosition(0, aFrom);
            this.LineRenderer.SetPosition(1, aTo);

            this.Muzzle.transform.position = aFrom;
            this.Flare.transform.position = aTo;

            this.Muzzle.Play();
            this.Flare.Play();

            float beamLength = Vector3.Distance(aFrom, aTo);
            // One texture repeat per 20 units of beam, so a 10-unit beam gets a horizontal scale
            // of 0.5.
            float uvScale = beamLength * 0.05f;
            this.LineRenderer.material.SetTextureScale("_MainTex", new Vector2(uvScale, 1f));
        }

        public void Stop()
        {
            this.gameObject.SetActive(false);
        }

        public void Reset()
        {
        }
    }
}
