using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SiteInitiator
{
	/// <summary>
	/// Asks for the known distance, in feet, between the two points just clicked.
	/// </summary>
	public class MeasureDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox tbDistance;
		private System.Windows.Forms.Button btnOK;
		private int distance;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MeasureDlg()
		{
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
			this.tbDistance = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(16, 32);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(144, 16);
			this.lblPrompt.TabIndex = 0;
			this.lblPrompt.Text = "Distance in feet:";
			// 
			// tbDistance
			// 
			this.tbDistance.Location = new System.Drawing.Point(168, 32);
			this.tbDistance.Name = "tbDistance";
			this.tbDistance.Size = new System.Drawing.Size(64, 20);
			this.tbDistance.TabIndex = 1;
			this.tbDistance.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(256, 32);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// MeasureDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 89);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbDistance);
			this.Controls.Add(this.lblPrompt);
			this.Name = "MeasureDlg";
			this.Text = "Measured Distance";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A box that holds no whole number keeps the dialog open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(!Int32.TryParse(tbDistance.Text, out this.distance))
			{
				MessageBox.Show("Please type the distance as a whole number of feet.", "Measured Distance");
				return;
			}
			this.Close();
		}

		public int Distance
		{
			get{return this.distance;}
		}

		/// <summary>
		/// The unit of Distance: always 0, feet, the unit the status bar and the rulers count in.
		/// </summary>
		public int Type
		{
			get{return 0;}
		}
	}
}
