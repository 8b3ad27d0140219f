using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SiteInitiator
{
	/// <summary>
	/// Summary description for ScaleOptions.
	/// </summary>
	public class ScaleOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TrackBar tbScale;
		private System.Windows.Forms.Label lblScale;
		private System.Windows.Forms.TextBox tbPercent;
		private System.Windows.Forms.Button btnOK;
		public int percent;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ScaleOptions()
		{
			InitializeComponent();
			tbPercent.Text = Convert.ToString(tbScale.Value);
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
			this.tbScale = new System.Windows.Forms.TrackBar();
			this.lblScale = new System.Windows.Forms.Label();
			this.tbPercent = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.tbScale)).BeginInit();
			this.SuspendLayout();
			// 
			// tbScale
			// 
			this.tbScale.LargeChange = 10;
			this.tbScale.Location = new System.Drawing.Point(24, 56);
			this.tbScale.Maximum = 200;
			this.tbScale.Minimum = 1;
			this.tbScale.Name = "tbScale";
			this.tbScale.Size = new System.Drawing.Size(320, 42);
			this.tbScale.SmallChange = 10;
			this.tbScale.TabIndex = 0;
			this.tbScale.TickFrequency = 10;
			this.tbScale.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
			this.tbScale.Value = 100;
			this.tbScale.ValueChanged += new System.EventHandler(this.tbScale_ValueChanged);
			// 
			// lblScale
			// 
			this.lblScale.Location = new System.Drawing.Point(32, 24);
			this.lblScale.Name = "lblScale";
			this.lblScale.Size = new System.Drawing.Size(88, 16);
			this.lblScale.TabIndex = 1;
			this.lblScale.Text = "Scaling Percent:";
			// 
			// tbPercent
			// 
			this.tbPercent.Location = new System.Drawing.Point(128, 24);
			this.tbPercent.Name = "tbPercent";
			this.tbPercent.Size = new System.Drawing.Size(56, 20);
			this.tbPercent.TabIndex = 2;
			this.tbPercent.Text = "";
			this.tbPercent.Leave += new System.EventHandler(this.tbPercent_Leave);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(288, 24);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ScaleOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 111);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbPercent);
			this.Controls.Add(this.lblScale);
			this.Controls.Add(this.tbScale);
			this.Name = "ScaleOptions";
			this.Text = "Image Scaling Options";
			((System.ComponentModel.ISupportInitialize)(this.tbScale)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void tbScale_ValueChanged(object sender, System.EventArgs e)
		{
			tbPercent.Text = Convert.ToString(tbScale.Value);
		}

		/// <summary>
		/// Runs when the text box loses focus. Text that is no whole number from 1 to 200 gives way
		/// to the slider's value.
		/// </summary>
		private void tbPercent_Leave(object sender, System.EventArgs e)
		{
			int value;
			if(Int32.TryParse(tbPercent.Text, out value) && value >= tbScale.Minimum && value <= tbScale.Maximum)
			{
				tbScale.Value = value;
			}
			else
			{
				tbPercent.Text = Convert.ToString(tbScale.Value);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The caller uses this as a percentage, so 100 leaves the size unchanged.
			percent = Convert.ToInt32(tbPercent.Text);
			this.Close();
		}
	}
}
