using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SiteInitiator
{
	/// <summary>
	/// Summary description for CropOptions.
	/// </summary>
	public class CropOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.TextBox tbWidth;
		private System.Windows.Forms.TextBox tbHeight;
		private System.Windows.Forms.Button btnCrop;
		private int width;
		private int height;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CropOptions()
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
			this.label1 = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.tbWidth = new System.Windows.Forms.TextBox();
			this.tbHeight = new System.Windows.Forms.TextBox();
			this.btnCrop = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Width:";
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(16, 64);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.TabIndex = 1;
			this.lblHeight.Text = "Height:";
			// 
			// tbWidth
			// 
			this.tbWidth.Location = new System.Drawing.Point(88, 32);
			this.tbWidth.Name = "tbWidth";
			this.tbWidth.Size = new System.Drawing.Size(64, 20);
			this.tbWidth.TabIndex = 2;
			this.tbWidth.Text = "";
			// 
			// tbHeight
			// 
			this.tbHeight.Location = new System.Drawing.Point(88, 64);
			this.tbHeight.Name = "tbHeight";
			this.tbHeight.Size = new System.Drawing.Size(64, 20);
			this.tbHeight.TabIndex = 3;
			this.tbHeight.Text = "";
			// 
			// btnCrop
			// 
			this.btnCrop.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCrop.Location = new System.Drawing.Point(240, 48);
			this.btnCrop.Name = "btnCrop";
			this.btnCrop.TabIndex = 4;
			this.btnCrop.Text = "Crop";
			this.btnCrop.Click += new System.EventHandler(this.btnCrop_Click);
			// 
			// CropOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 109);
			this.Controls.Add(this.btnCrop);
			this.Controls.Add(this.tbHeight);
			this.Controls.Add(this.tbWidth);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.label1);
			this.Name = "CropOptions";
			this.Text = "Crop Options";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The boxes are pre-filled by SetWidth and SetHeight. A box that holds no whole number
		/// above 0 gives a message and clears the OK result, so the caller crops nothing.
		/// </summary>
		private void btnCrop_Click(object sender, System.EventArgs e)
		{
			if(!Int32.TryParse(tbWidth.Text, out this.width) || !Int32.TryParse(tbHeight.Text, out this.height) || this.width <= 0 || this.height <= 0)
			{
				this.DialogResult = DialogResult.None;
				MessageBox.Show("Please type the width and the height as whole numbers of pixels.", "Crop Options");
				return;
			}
			this.Close();
		}

		public void SetWidth(int width)
		{
			this.tbWidth.Text = Convert.ToString(width);
		}
		
		public void SetHeight(int height)
		{
			this.tbHeight.Text = Convert.ToString(height);
		}
		
		/// <summary>
		/// The width typed into the dialog, not the dialog's window size.
		/// </summary>
		public int CropWidth
		{
			get{return this.width;}
		}
		public int CropHeight
		{
			get{return this.height;}
		}
	}
}
