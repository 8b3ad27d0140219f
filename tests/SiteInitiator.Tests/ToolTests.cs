/*
 * Checks the drawing tools, zoom, undo, grid, interpolation, scaling and cropping by clicking on
 * MainForm's picture box through Ui and reading the image's pixels back. Place picks a tool and
 * clicks once, and Marked and Near test what was drawn against a white plan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Xunit;

namespace SiteInitiator.Tests
{
	public class ToolTests
	{
		static readonly int White = Color.White.ToArgb();

		static void Place(MainForm form, int tool, int x, int y)
		{
			Ui.Tool(form, "tbMain", tool);
			Ui.Click(form, x, y);
		}

		static int Marked(Bitmap b)
		{
			// Counts every non-white pixel; on a plan from StartWithImage, that is all that was
			// drawn.
			int count = 0;
			for(int x = 0; x < b.Width; x++)
				for(int y = 0; y < b.Height; y++)
					if(b.GetPixel(x, y).ToArgb() != White) count++;
			return count;
		}

		/// <summary>Whether the color is at the point or one pixel beside it.</summary>
		static bool Near(Bitmap b, Point p, Color color)
		{
			// Reads a 3x3 block, so the point must be at least one pixel inside the image.
			for(int x = p.X-1; x <= p.X+1; x++)
				for(int y = p.Y-1; y <= p.Y+1; y++)
					if(b.GetPixel(x, y).ToArgb() == color.ToArgb()) return true;
			return false;
		}

		[Fact]
		public void EachMarkerLandsAtTheClickedPointThroughTheZoom()
		{
			using(MainForm form = Ui.StartWithImage(400, 100))
			{
				Ui.Get<PictureBox>(form, "pbFloor").Size = new Size(800, 200);
				int[] markers = {2, 3, 4, 5, 6, 7, 9};
				for(int j = 0; j < markers.Length; j++)
				{
					// At zoom 2, the click at (2x, 100) lands on image point (x, 50), and markers
					// 50 pixels apart stay clear of each other's checks.
					int x = 24 + 50*j;
					Place(form, markers[j], 2*x, 100);
					Bitmap image = Ui.Image(form);
					Assert.NotEqual(White, image.GetPixel(x, 50).ToArgb());
					// Each marker must stay under 20 pixels to the right of and below its point.
					Assert.Equal(White, image.GetPixel(x+20, 50).ToArgb());
					Assert.Equal(White, image.GetPixel(x, 70).ToArgb());
				}
			}
		}

		[Fact]
		public void TextAndCustomImageAreDrawnAtTheClickedPoint()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				Ui.Answer(Ui.Type("WWW"));
				// Tool 8 asks for text; "WWW" drawn at (20,20) marks more than 20 pixels and
				// leaves (10,10) white.
				Place(form, 8, 20, 20);
				Assert.True(Marked(Ui.Image(form)) > 20);
				Assert.Equal(White, Ui.Image(form).GetPixel(10, 10).ToArgb());

				// With no custom image chosen yet, cancelling the choice leaves nothing to place.
				Ui.Answer(Ui.Close);
				Place(form, 15, 150, 50);
				Assert.Equal(White, Ui.Image(form).GetPixel(150, 50).ToArgb());

				Bitmap custom = new Bitmap(10, 10);
				using(Graphics g = Graphics.FromImage(custom)) g.Clear(Color.Red);
				Ui.Answer(Ui.FileName(Ui.Get<FileDialog>(form, "fdNew"), Ui.SaveImage(custom)));
				Place(form, 15, 150, 50);
				// (154,54) is red but (156,50) is white, so the 10x10 square reaches no further
				// right than x 155 and the click is not its top-left corner.
				Assert.Equal(Color.Red.ToArgb(), Ui.Image(form).GetPixel(154, 54).ToArgb());
				Assert.Equal(White, Ui.Image(form).GetPixel(156, 50).ToArgb());
			}
		}

		[Fact]
		public void WallDoorDoubleDoorAndWindowDrawBetweenTwoClicks()
		{
			// Clicks at (66,66) and (166,66) anchor at (50,50) and (150,50). The doors hinge at
			// the second anchor and, turned by the line's 180 degrees, open downwards.
			int[] tools = {17, 18, 19, 20};
			Point[] drawn = {new Point(100, 50), new Point(150, 140), new Point(150, 90), new Point(100, 50)};
			Color[] colors = {Color.Black, Color.Brown, Color.Brown, Color.Blue};
			for(int i = 0; i < tools.Length; i++)
			{
				// A fresh form per tool keeps one tool's strokes out of the next check.
				using(MainForm form = Ui.StartWithImage(300, 200))
				{
					Place(form, tools[i], 66, 66);
					// The first click only sets the anchor; nothing is drawn until the second.
					Assert.Equal(0, Marked(Ui.Image(form)));
					Ui.Click(form, 166, 66);
					Assert.True(Near(Ui.Image(form), drawn[i], colors[i]));
				}
			}
		}

		[Fact]
		public void ZoomInToADraggedRectangleAndOutToTheImageSize()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				PictureBox box = Ui.Get<PictureBox>(form, "pbFloor");
				Panel panel = Ui.Get<Panel>(form, "panelFloor");
				// The zoom is the ratio of panel to rectangle: with a panel 400 wide, a width of
				// 100 gives 200*4 = 800.
				int width = panel.Width/4, height = panel.Height/4;
				Ui.Tool(form, "tbMain", 11);
				Ui.Mouse(form, "OnMouseDown", 10, 10);
				Ui.Mouse(form, "OnMouseMove", 10+width, 10+height);
				Ui.Mouse(form, "OnMouseUp", 10+width, 10+height);
				Assert.Equal((int)(200*((double)panel.Width/width)), box.Width);
				Assert.Equal((int)(100*((double)panel.Height/height)), box.Height);

				// Tool 12 goes back to the image's own size.
				Ui.Tool(form, "tbMain", 12);
				Assert.Equal(new Size(200, 100), box.Size);
			}
		}

		[Fact]
		public void UndoStepsBackThreeTimesAndNoFurther()
		{
			using(MainForm form = Ui.StartWithImage(400, 100))
			{
				for(int j = 0; j < 4; j++)
				{
					// Markers go at x = 50, 150, 250 and 350.
					Place(form, 2, 50 + 100*j, 50);
				}
				MenuItem undo = Ui.Get<MenuItem>(form, "miUndo");
				for(int j = 3; j > 0; j--)
				{
					// Each Undo removes the latest marker and keeps the one before: 350, then 250,
					// then 150.
					undo.PerformClick();
					Assert.Equal(White, Ui.Image(form).GetPixel(50 + 100*j, 50).ToArgb());
					Assert.NotEqual(White, Ui.Image(form).GetPixel(50 + 100*(j-1), 50).ToArgb());
				}
				// A fourth Undo has no earlier state to return to, so the first marker stays.
				undo.PerformClick();
				Assert.NotEqual(White, Ui.Image(form).GetPixel(50, 50).ToArgb());

				// A new plan starts a new history, so Undo can't bring back the old plan.
				Place(form, 2, 150, 50);
				Ui.Answer(Ui.FileName(Ui.Get<FileDialog>(form, "fdNew"), Ui.SaveImage(new Bitmap(200, 100))));
				// Undo after the new 200x100 plan must not bring back the 400x100 one.
				Ui.Get<MenuItem>(form, "miNew").PerformClick();
				undo.PerformClick();
				Assert.Equal(new Size(200, 100), Ui.Image(form).Size);
			}
		}

		[Fact]
		public void ShowGridOnAndOffAndAnObjectPlacedOnTheGridStays()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				MenuItem grid = Ui.Get<MenuItem>(form, "miShowGrid");
				grid.PerformClick();
				Assert.True(grid.Checked);
				// (40,20) lies on a blue grid line while the grid is shown.
				Assert.Equal(Color.Blue.ToArgb(), Ui.Image(form).GetPixel(40, 20).ToArgb());

				Place(form, 2, 100, 50);
				Assert.NotEqual(White, Ui.Image(form).GetPixel(100, 50).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), Ui.Image(form).GetPixel(40, 20).ToArgb());
				// Undo removes the marker but not the grid.
				Ui.Get<MenuItem>(form, "miUndo").PerformClick();
				Assert.Equal(White, Ui.Image(form).GetPixel(100, 50).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), Ui.Image(form).GetPixel(40, 20).ToArgb());
				Place(form, 2, 100, 50);

				// Scale Image works on the plan, not on the grid shown over it.
				Ui.Answer(Ui.Type());
				Ui.Tool(form, "tb2", 9);
				Assert.Equal(Color.Blue.ToArgb(), Ui.Image(form).GetPixel(40, 20).ToArgb());

				grid.PerformClick();
				Assert.False(grid.Checked);
				// Turning the grid off clears its lines but keeps the marker placed while it was
				// shown.
				Assert.Equal(White, Ui.Image(form).GetPixel(40, 20).ToArgb());
				Assert.NotEqual(White, Ui.Image(form).GetPixel(100, 50).ToArgb());
			}
		}

		[Fact]
		public void InterpolationButtonsAreOneRadioGroupAndScaleImageUsesThePercentage()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				ToolBar bar = Ui.Get<ToolBar>(form, "tb2");
				Ui.Tool(form, "tb2", 6);
				Ui.Tool(form, "tb2", 0);
				for(int i = 0; i < 8; i++)
				{
					// After 6 and then 0, only button 0 is pushed, so pressing one releases the
					// rest of the first eight.
					Assert.Equal(i == 0, bar.Buttons[i].Pushed);
				}
				Assert.Equal(InterpolationMode.Bicubic, Ui.Get<InterpolationMode>(form, "im"));

				// OK as the dialog opens keeps the size: the box starts at the slider's 100.
				Ui.Answer(Ui.Type());
				Ui.Tool(form, "tb2", 9);
				Assert.Equal(new Size(200, 100), Ui.Image(form).Size);

				// Leaving the box with no percentage from 1 to 200 in it puts the slider's back;
				// closing the dialog scales nothing.
				List<string> left = new List<string>();
				Ui.Answer(f =>
				{
					TextBox box = Ui.Get<TextBox>(f, "tbPercent");
					foreach(string text in new string[] {"abc", "250"})
					{
						box.Text = text;
						// Each text is checked as the box loses focus; both come back as the
						// slider's 100.
						Ui.Call(box, "OnLeave", EventArgs.Empty);
						left.Add(box.Text);
					}
					f.Close();
				});
				Ui.Tool(form, "tb2", 9);
				Assert.Equal(new string[] {"100", "100"}, left);
				Assert.Equal(new Size(200, 100), Ui.Image(form).Size);

				Ui.Answer(Ui.Type("50"));
				Ui.Tool(form, "tb2", 9);
				// 50 percent of 200x100 gives 100x50.
				Assert.Equal(new Size(100, 50), Ui.Image(form).Size);

				// The box still shows 200x100, so a click at (100,50) is the halved image's (50,25).
				Place(form, 2, 100, 50);
				Assert.Equal(new Size(100, 50), Ui.Image(form).Size);
				// The box maps to the image at 100/200 across and 50/100 down, so (100,50) becomes
				// (50,25).
				Assert.NotEqual(White, Ui.Image(form).GetPixel(50, 25).ToArgb());
			}
		}

		[Fact]
		public void CropOrEnlargeGivesTheTypedSizeCutNotStretched()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				Ui.Image(form).SetPixel(10, 10, Color.Red);
				// Letters give a message and no crop, and so does closing the dialog.
				Form message = null;
				Ui.Answer(f =>
				{
					Ui.Answer(m => { message = m; m.Close(); });
					// "abc" in the first box brings up the message; the dialog is then closed with
					// no crop.
					Ui.Type("abc", "60")(f);
					f.Close();
				});
				Ui.Tool(form, "tb2", 11);
				Assert.NotNull(message);
				Assert.Equal(new Size(200, 100), Ui.Image(form).Size);

				Ui.Answer(Ui.Type("120", "60"));
				Ui.Tool(form, "tb2", 11);
				Assert.Equal(new Size(120, 60), Ui.Image(form).Size);
				Assert.Equal(Color.Red.ToArgb(), Ui.Image(form).GetPixel(10, 10).ToArgb());
				// The red pixel stays alone at (10,10), so the plan was cut to 120x60 rather than
				// scaled.
				Assert.Equal(White, Ui.Image(form).GetPixel(11, 11).ToArgb());

				// The box still shows 200x100, so a click at (100,50) is the cropped image's (60,30).
				Place(form, 2, 100, 50);
				Assert.Equal(new Size(120, 60), Ui.Image(form).Size);
				// A 200x100 box over a 120x60 image gives factors of 0.6, so (100,50) maps to
				// (60,30).
				Assert.NotEqual(White, Ui.Image(form).GetPixel(60, 30).ToArgb());
			}
		}
	}
}
