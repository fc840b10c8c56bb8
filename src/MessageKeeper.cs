/*
 * Collects character and text pairs as MessageInfo entries in the order they are added. Callers
 * read the public Messages list directly, and Clear empties it.
 */
namespace Mars
{
    using Evtebex.Collections;
    using UnityEngine;

    public class MessageKeeper
    {
        public ZeroList<MessageInfo> Messages = new ZeroList<MessageInfo>();

        public void Add(string character, string text)
        {
            var message = new MessageInfo();
            message.Character = character;
            message.Text = text;
            this.Messages.Add(message);
        }

        public void Clear()
        {
            this.Messages.Clear();
        }
    }
}
