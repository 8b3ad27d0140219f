/*
 * Modal dialog that collects the text for a label. The submit button copies the multi-line box
 * into FinalText and closes the dialog; the caller reads FinalText after ShowDialog returns and
 * draws it into the image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SiteInitiator
{
	/// <summary>
	/// Summary description for TextDlg.
	/// </summary>
	public class TextDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox tbTextContent;
		private System.ComponentModel.Container components = null;
		private string text;

		public TextDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblPrompt = new System.Windows.Forms.Label();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.tbTextContent = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(28, 16);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(176, 32);
			this.lblPrompt.TabIndex = 3;
			this.lblPrompt.Text = "Please enter the label text. If the label extends over 2 lines, create a second par" +
				"agraph:";
			// 
			// btnSubmit
			// 
			this.btnSubmit.Location = new System.Drawing.Point(208, 136);
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.TabIndex = 2;
			this.btnSubmit.Text = "Add Label";
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// tbTextContent
			// 
			this.tbTextContent.Location = new System.Drawing.Point(48, 56);
			this.tbTextContent.Multiline = true;
			this.tbTextContent.Name = "tbTextContent";
			this.tbTextContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbTextContent.Size = new System.Drawing.Size(264, 64);
			this.tbTextContent.TabIndex = 4;
			this.tbTextContent.Text = "";
			// 
			// TextDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 175);
			this.Controls.Add(this.tbTextContent);
			this.Controls.Add(this.btnSubmit);
			this.Controls.Add(this.lblPrompt);
			this.Name = "TextDlg";
			this.Text = "Text Dialog";
			this.ResumeLayout(false);
		}
		#endregion
		public string FinalText
		{
			get{return this.text;}
			set{this.text = value;}
		}

		/// <summary>
		/// Only this handler sets FinalText, so closing the window any other way leaves it null,
		/// the default for a string field.
		/// </summary>
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			FinalText = this.tbTextContent.Text;
			this.Close();
		}
	}
}
