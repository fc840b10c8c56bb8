/*
 * Names three build collider kinds, valued 0 to 2 by position.
 */
namespace Mars
{
    public enum BuildColliders
    {
        StandartBuildCollider,

        KazarmaBuildCollider,

        KazarmaBuildCapsuleCollider
    }
}
