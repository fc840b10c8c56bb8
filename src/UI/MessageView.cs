using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// One character's line in the pause menu's message log.
	/// </summary>
	public class MessageView : MonoBehaviour
	{
		public Text CharacterText;
		public Text MessageText;

		public void Initialize(string character, string text)
		{
			CharacterText.text = character;
			MessageText.text = text;
		}
	}
}
