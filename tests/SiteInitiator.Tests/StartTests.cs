/*
 * Checks MainForm's start-up state, the tools and menus that must do nothing before an image is
 * loaded, and Help > About, all through Ui.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SiteInitiator.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainFormStartsWithItsImagesAndEveryToolCursor()
		{
			using(MainForm form = Ui.StartWithImage(200, 100))
			{
				Assert.NotNull(form.Icon);
				ImageList icons = Ui.Get<ImageList>(form, "imageList1");
				// Each image list must hold at least this many icons at this size.
				Assert.True(icons.Images.Count >= 31);
				Assert.Equal(new Size(32, 32), icons.ImageSize);
				ImageList small = Ui.Get<ImageList>(form, "imageList2");
				Assert.True(small.Images.Count >= 10);
				Assert.Equal(new Size(20, 20), small.ImageSize);

				Assert.Equal(new Size(200, 100), Ui.Image(form).Size);

				Panel panel = Ui.Get<Panel>(form, "panelFloor");
				// The ruler and the custom image open a dialog; separators and hidden buttons set
				// no cursor of the panel.
				foreach(int i in new int[] {0, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13, 17, 18, 19, 20})
				{
					// Hand is put back before each tool, so a cursor left by the tool before can't
					// pass the check.
					panel.Cursor = Cursors.Hand;
					Ui.Tool(form, "tbMain", i);
					Assert.NotSame(Cursors.Hand, panel.Cursor);
				}
			}
		}

		[Fact]
		public void BeforeAnImageZoomOutScaleAndSaveDoNothingAndInterpolationIsChosen()
		{
			using(MainForm form = Ui.Start())
			{
				Ui.Tool(form, "tbMain", 12);
				Ui.Tool(form, "tb2", 6);
				Assert.Equal(InterpolationMode.NearestNeighbor, Ui.Get<InterpolationMode>(form, "im"));
				Ui.Tool(form, "tb2", 9);
				string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".hss");
				Ui.Answer(Ui.FileName(Ui.Get<FileDialog>(form, "fdSave"), file));
				Ui.Get<MenuItem>(form, "miSave").PerformClick();
				// An empty Answer stops the timer, so the unused save answer can't reach a later
				// dialog.
				Ui.Answer();
				Assert.False(File.Exists(file));
				Assert.Null(Ui.Image(form));
			}
		}

		[Fact]
		public void HelpAboutOpensAndCloses()
		{
			using(MainForm form = Ui.Start())
			{
				Form shown = null;
				// Pressing About's accept button, whose DialogResult is OK, ends the modal dialog
				// and hides it.
				Ui.Answer(f => { shown = f; ((Button)f.AcceptButton).PerformClick(); });
				Ui.Get<MenuItem>(form, "miAbout").PerformClick();
				Assert.IsType<About>(shown);
				Assert.False(shown.Visible);
			}
		}
	}
}
