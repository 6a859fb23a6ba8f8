namespace FirstKeysGui.Utils.InputBox
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A small modal dialog that asks for one line of text.
	/// </summary>
	public static class InputBox
	{
		/// <summary>
		/// Shows the prompt with value in an edit box. On OK, value holds the text typed;
		/// on Cancel it is left as it was.
		/// </summary>
		public static DialogResult ShowDialog(string prompt, string title, ref string value)
		{
			using (Form form = new Form())
			{
				Label label = new Label();
				TextBox textBox = new TextBox();
				Button okButton = new Button();
				Button cancelButton = new Button();

				form.Text = title;
				label.Text = prompt;
				textBox.Text = value;
				okButton.Text = App.Localization.GetTranslation(Localization.General.OK);
				cancelButton.Text = App.Localization.GetTranslation(Localization.General.Cancel);
				okButton.DialogResult = DialogResult.OK;
				cancelButton.DialogResult = DialogResult.Cancel;

				label.SetBounds(9, 10, 372, 13);
				label.AutoSize = true;
				textBox.SetBounds(12, 36, 372, 20);
				textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
				okButton.SetBounds(228, 72, 75, 23);
				okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				cancelButton.SetBounds(309, 72, 75, 23);
				cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

				form.ClientSize = new Size(396, 107);
				form.Controls.AddRange(new Control[] { label, textBox, okButton, cancelButton });
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.AcceptButton = okButton;
				form.CancelButton = cancelButton;

				DialogResult result = form.ShowDialog();
				if (result == DialogResult.OK)
					value = textBox.Text;
				return result;
			}
		}
	}
}
