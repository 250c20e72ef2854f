// Stand-in for the sample toolkit's SwitchRefDialog (Microsoft.Samples.DirectX.UtilityToolkit), which is
// not in the first commit and cannot be had: a modal WinForms dialog with the given title and question,
// a button to save (DialogResult.OK) and one not to (DialogResult.No).
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System.Drawing;
	using System.Windows.Forms;

	public class SwitchRefDialog : Form
	{
		public SwitchRefDialog(string title, string question)
		{
			Label text = new Label();
			text.Text = question;
			text.Location = new Point(12, 16);
			text.Size = new Size(296, 40);
			System.Windows.Forms.Button save = new System.Windows.Forms.Button();
			save.Text = "保存する";
			save.DialogResult = DialogResult.OK;
			save.Location = new Point(68, 64);
			System.Windows.Forms.Button discard = new System.Windows.Forms.Button();
			discard.Text = "保存しない";
			discard.DialogResult = DialogResult.No;
			discard.Location = new Point(164, 64);
			Text = title;
			ClientSize = new Size(320, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = save;
			CancelButton = discard;
			Controls.Add(text);
			Controls.Add(save);
			Controls.Add(discard);
		}
	}
}
