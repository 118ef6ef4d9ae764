using UnityEngine;

namespace UnityEngine.UI
{
	/// <summary>
	/// The game's text input: it holds the typed text, shows it on its Text and shows the
	/// placeholder while it is empty. A characterLimit above 0 cuts longer text.
	/// </summary>
	public class CustomInputField : MonoBehaviour
	{
		[SerializeField] private Text m_TextComponent;
		[SerializeField] private Graphic m_Placeholder;
		[SerializeField] private int m_CharacterLimit;
		[SerializeField] private string m_Text = string.Empty;

		public string text
		{
			get { return m_Text ?? string.Empty; }
			set
			{
				string newText = value ?? string.Empty;
				if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
				{
					newText = newText.Substring(0, m_CharacterLimit);
				}
				if (SetPropertyUtility.SetClass(ref m_Text, newText))
				{
					UpdateLabel();
				}
			}
		}

		protected virtual void OnEnable()
		{
			UpdateLabel();
		}

		private void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				m_TextComponent.text = m_Text;
			}
			if (m_Placeholder != null)
			{
				m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
			}
		}
	}
}
