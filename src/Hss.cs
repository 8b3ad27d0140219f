using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SiteInitiator
{
	/// <summary>
	/// One site: the floor image and its scale in image pixels per foot along x and along y.
	/// </summary>
	public class Hss
	{
		private Image siteImage;
		private double aspectRatioX = 0;
		private double aspectRatioY = 0;

		public Image SiteImage
		{
			get{return this.siteImage;}
		}

		public double AspectRatioX
		{
			get{return this.aspectRatioX;}
		}

		public double AspectRatioY
		{
			get{return this.aspectRatioY;}
		}

		public void Initialize(Image image)
		{
			this.siteImage = image;
		}

		/// <summary>
		/// Solves (dx/X)^2 + (dy/Y)^2 = d^2 for both lines, with dx and dy in image pixels. Returns
		/// 1 when the lines run in (nearly) the same or mirrored directions, 2 when the figures give
		/// no positive scale; the scale is kept in both cases.
		/// </summary>
		public int CalculateAspectRatio(Point p0, Point p1, int d0, Point p2, Point p3, int d1, double factorX, double factorY)
		{
			double ax = Math.Pow((p1.X-p0.X)*factorX, 2);
			double ay = Math.Pow((p1.Y-p0.Y)*factorY, 2);
			double bx = Math.Pow((p3.X-p2.X)*factorX, 2);
			double by = Math.Pow((p3.Y-p2.Y)*factorY, 2);
			double det = ax*by - bx*ay;
			// det divided by both squared lengths is the squared sine of the angle between the
			// lines and its mirror image; below 0.01 the two equations are nearly the same.
			if(Math.Abs(det) < 0.01*(ax+ay)*(bx+by))
			{
				return 1;
			}
			double u = ((double)d0*d0*by - (double)d1*d1*ay)/det;
			double v = (ax*d1*d1 - bx*d0*d0)/det;
			if(u <= 0 || v <= 0)
			{
				return 2;
			}
			this.aspectRatioX = 1/Math.Sqrt(u);
			this.aspectRatioY = 1/Math.Sqrt(v);
			return 0;
		}

		/// <summary>
		/// Writes both scale values and then the image as PNG. Returns 0 when saved, 1 when the
		/// file could not be written.
		/// </summary>
		public int Save(string fileName)
		{
			try
			{
				FileStream fs = new FileStream(fileName, FileMode.Create);
				BinaryWriter writer = new BinaryWriter(fs);
				writer.Write(this.aspectRatioX);
				writer.Write(this.aspectRatioY);
				writer.Flush();
				this.siteImage.Save(fs, ImageFormat.Png);
				fs.Close();
			}
			catch(IOException)
			{
				return 1;
			}
			catch(UnauthorizedAccessException)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Reads what Save wrote. The image is redrawn into a new Bitmap at its pixel size, so it
		/// does not depend on the file's stream.
		/// </summary>
		public void Open(string fileName)
		{
			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			BinaryReader reader = new BinaryReader(fs);
			this.aspectRatioX = reader.ReadDouble();
			this.aspectRatioY = reader.ReadDouble();
			Image fileImage = Image.FromStream(new MemoryStream(reader.ReadBytes((int)(fs.Length-fs.Position))));
			Bitmap newImage = new Bitmap(fileImage.Width, fileImage.Height);
			Graphics g = Graphics.FromImage(newImage);
			g.DrawImage(fileImage, 0, 0, fileImage.Width, fileImage.Height);
			g.Dispose();
			fileImage.Dispose();
			fs.Close();
			this.siteImage = newImage;
		}
	}
}
