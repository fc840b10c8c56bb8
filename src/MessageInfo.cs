/*
 * Pairs a Character string with a Text string for one message.
 */
namespace Mars
{
    public struct MessageInfo
    {
        public string Character;
        public string Text;
    }
}
