/*
 * Checks calibration, the rulers and the site file through MainForm and Hss, driven by Ui.
 * Calibrate turns clicks on a zoomed picture box into two measured lines. The tests then read the
 * scale Hss keeps, paint the rulers to find their labelled ticks, and take a plan through Save As
 * and Open.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SiteInitiator.Tests
{
	public class SiteFileTests
	{
		/// <summary>
		/// Calibrate Distance on a 200x100 image shown at twice its size: a line 200 box pixels
		/// across for 10 feet, then one from the same point to the given end. Gives the message
		/// shown after the second line, if any.
		/// </summary>
		static Form Calibrate(MainForm form, int endX, int endY, string feet)
		{
			// A 400x200 box over a 200x100 image makes each box pixel half an image pixel.
			Ui.Get<PictureBox>(form, "pbFloor").Size = new Size(400, 200);
			Ui.Answer(Ui.Close);
			Ui.Tool(form, "tbMain", 1);
			Ui.Click(form, 20, 20);
			Ui.Mouse(form, "OnMouseMove", 220, 20);
			// The first line gets 10 feet, and the dialog that follows it is closed.
			Ui.Answer(Ui.Type("10"), Ui.Close);
			Ui.Click(form, 220, 20);
			Ui.Click(form, 20, 20);
			Ui.Mouse(form, "OnMouseMove", endX, endY);
			Form message = null;
			// A dialog shown after the second distance is kept and returned; null means none was
			// shown.
			Ui.Answer(Ui.Type(feet), f => { message = f; f.Close(); });
			Ui.Click(form, endX, endY);
			return message;
		}

		[Fact]
		public void CalibrationAtZoomTwoGivesPixelsPerFootAlongXAndY()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				// 100 image pixels across for 10 feet gives X = 10; 120 box pixels down, which is
				// 60 image pixels, for 5 feet gives Y = 12.
				Assert.Null(Calibrate(form, 20, 140, "5"));
				Hss site = Ui.Get<Hss>(form, "HiveSite");
				Assert.Equal(10, site.AspectRatioX, 6);
				Assert.Equal(12, site.AspectRatioY, 6);
			}
		}

		/// <summary>Where the ruler's long, labelled ticks stand: the lines across its whole depth.</summary>
		static List<int> LabelledTicks(MainForm form, string ruler, bool horizontal)
		{
			Panel panel = Ui.Get<Panel>(form, ruler);
			Bitmap b = new Bitmap(panel.Width, panel.Height);
			using(Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				// The ruler's Paint handler draws onto a white bitmap, so its ticks can be read
				// pixel by pixel.
				Ui.Call(form, ruler + "_Paint", null, new PaintEventArgs(g, panel.ClientRectangle));
			}
			List<int> ticks = new List<int>();
			int length = horizontal ? b.Width : b.Height, depth = horizontal ? b.Height : b.Width;
			for(int i = 0; i < length; i++)
			{
				int d = 0;
				while(d < depth && (horizontal ? b.GetPixel(i, d) : b.GetPixel(d, i)).ToArgb() == Color.Black.ToArgb()) d++;
				if(d == depth) ticks.Add(i);
			}
			return ticks;
		}

		[Fact]
		public void RulersPutTheLabelledTicksTenFeetApartThroughTheZoom()
		{
			using(MainForm form = Ui.StartWithImage(600, 400))
			{
				// 8 and 12 pixels per foot put 10 feet at 80 and 120 image pixels, or at 20 and 30
				// box pixels at zoom 0.25.
				Ui.Get<Hss>(form, "HiveSite").CalculateAspectRatio(new Point(0, 0), new Point(80, 0), 10, new Point(0, 0), new Point(0, 60), 5, 1, 1);
				foreach(double zoom in new double[] {1, 0.25})
				{
					Ui.Get<PictureBox>(form, "pbFloor").Size = new Size((int)(600*zoom), (int)(400*zoom));
					List<int> h = LabelledTicks(form, "pRulerH", true), v = LabelledTicks(form, "pRulerV", false);
					Assert.True(h.Count > 1 && v.Count > 1);
					for(int i = 1; i < h.Count; i++) Assert.Equal(10*8*zoom, h[i] - h[i-1]);
					for(int i = 1; i < v.Count; i++) Assert.Equal(10*12*zoom, v[i] - v[i-1]);
				}
			}
		}

		[Fact]
		public void ADistanceThatIsNoWholeNumberKeepsTheDialogOpen()
		{
			using(MeasureDlg dialog = new MeasureDlg())
			{
				Form message = null;
				Ui.Answer(f =>
				{
					// This answer closes the message that "ten" brings up; "10" then closes the
					// dialog.
					Ui.Answer(m => { message = m; m.Close(); });
					Ui.Type("ten")(f);
					Ui.Type("10")(f);
				});
				dialog.ShowDialog();
				Assert.NotNull(message);
				Assert.Equal(10, dialog.Distance);
			}
		}

		[Fact]
		public void LinesInOneDirectionOrWithNoPositiveScaleKeepTheScale()
		{
			Hss site = new Hss();
			Assert.Equal(0, site.CalculateAspectRatio(new Point(0, 0), new Point(100, 0), 10, new Point(0, 0), new Point(0, 60), 5, 1, 1));
			// Parallel, and mirrored: both give the same equation twice.
			Assert.NotEqual(0, site.CalculateAspectRatio(new Point(0, 0), new Point(100, 0), 10, new Point(0, 50), new Point(200, 52), 5, 1, 1));
			// Here det = 10000*10000 - 10000*10000 = 0, which is under the bound, so the call
			// returns 1.
			Assert.NotEqual(0, site.CalculateAspectRatio(new Point(0, 0), new Point(100, 100), 10, new Point(0, 100), new Point(100, 0), 5, 1, 1));
			// 100 pixels across are 10 feet, so a diagonal of 100 by 100 pixels can't be 1 foot.
			Assert.NotEqual(0, site.CalculateAspectRatio(new Point(0, 0), new Point(100, 0), 10, new Point(0, 0), new Point(100, 100), 1, 1, 1));
			// The last call solves v = (10000 - 10000*100)/det, which is negative, so it returns
			// 2; the 10 and 12 from the first call remain.
			Assert.Equal(10, site.AspectRatioX, 6);
			Assert.Equal(12, site.AspectRatioY, 6);
		}

		[Fact]
		public void CalibrationInOneDirectionShowsTheMessage()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				// 2 box pixels off is 1 image pixel, so det = 10000 against a bound near 1,000,100
				// and the scale stays 0.
				Assert.Equal("Invalid Measurement", Calibrate(form, 220, 22, "5").Text);
				Assert.Equal(0, Ui.Get<Hss>(form, "HiveSite").AspectRatioX);
			}
		}

		[Fact]
		public void SaveAsThenOpenGivesBackTheImageAndTheScale()
		{
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".hss");
			Bitmap saved;
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				Ui.Image(form).SetPixel(7, 9, Color.Red);
				Ui.Get<MenuItem>(form, "miShowGrid").PerformClick();
				Hss site = Ui.Get<Hss>(form, "HiveSite");
				site.CalculateAspectRatio(new Point(0, 0), new Point(100, 0), 10, new Point(0, 0), new Point(0, 60), 5, 1, 1);
				Form message = null;
				// The save dialog gets the file name, and the dialog shown after the save is kept.
				Ui.Answer(Ui.FileName(Ui.Get<FileDialog>(form, "fdSave"), file), f => { message = f; f.Close(); });
				Ui.Get<MenuItem>(form, "miSaveAs").PerformClick();
				Assert.NotNull(message);
				saved = Ui.Image(form);
			}
			using(MainForm form = Ui.Start())
			{
				Ui.Answer(Ui.FileName(Ui.Get<FileDialog>(form, "fdOpen"), file));
				Ui.Get<MenuItem>(form, "miOpen").PerformClick();
				Bitmap opened = Ui.Image(form);
				Assert.Equal(saved.Size, opened.Size);
				Assert.Equal(Color.Red.ToArgb(), opened.GetPixel(7, 9).ToArgb());
				Assert.Equal(Color.White.ToArgb(), opened.GetPixel(8, 9).ToArgb());
				// (40,20) lies on a grid line while the grid is shown, so white here means the
				// grid was not saved with the plan.
				Assert.Equal(Color.White.ToArgb(), opened.GetPixel(40, 20).ToArgb());
				Hss site = Ui.Get<Hss>(form, "HiveSite");
				Assert.Equal(10, site.AspectRatioX, 6);
				Assert.Equal(12, site.AspectRatioY, 6);
			}
		}

		[Fact]
		public void SaveIntoAMissingFolderGivesNonZero()
		{
			Hss site = new Hss();
			site.Initialize(new Bitmap(4, 4));
			// The random folder does not exist, so the stream can't be created and Save returns 1.
			Assert.NotEqual(0, site.Save(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "site.hss")));
		}
	}
}
