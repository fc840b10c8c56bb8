/*
 * Promise-based dialog box that shows an avatar with character and text keys, either normally or
 * at the letterbox, moves on to a new character or message, hides, and waits for a click.
 */
using Evtebex.Async;

using UnityEngine;

public interface ICharacterDialogBox
{
    IPromise ShowAtLetterbox(Sprite avatar, string characterKey, string textKey);
    IPromise Show(Sprite avatar, string characterKey, string textKey);
    IPromise Hide();
    IPromise NextCharacter(Sprite avatar, string characterKey, string textKey);
    IPromise NextMessage(string textKey);
    void Reset();
    IPromise WaitForClick();
}
