/*
 * Empty component in the Mars namespace; it declares no members.
 */
using Mars;

namespace Mars
{
    public class CassetteBombEffect : UnityEngine.MonoBehaviour
    {
    }
}
