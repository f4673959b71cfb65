using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.XtraGrid;
using ErrorList;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The error-list window under the X display: the studio's window, document and image services are stood in by the
	/// test, as the window shell would register its own.
	/// </summary>
	public class ErrorListWindowTests
	{
		private sealed class Windows : IWindowService
		{
			public event WindowEventHandler WindowActivated;

			public IWin32Window DialogOwner
			{
				get { return null; }
			}

			public IToolWindow FindToolWindow (Guid id)
			{
				return null;
			}
		}

		private sealed class Documents : IDocumentService
		{
			public event PropertyChangedEventHandler DocumentPropertyChanged;

			public event DocumentEventHandler DocumentClosed;

			public IDocument ActiveDocument { get; set; }

			public IDocument FindDocument (string moniker)
			{
				return null;
			}

			public IDocument CreateDocument (string moniker, IDocumentData documentData)
			{
				return null;
			}

			public void CloseDocuments (IEnumerable<IDocument> documents, SaveOptions options)
			{
			}

			public IEnumerator<IDocument> GetEnumerator ()
			{
				return Enumerable.Empty<IDocument>().GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
			{
				return GetEnumerator();
			}
		}

		private sealed class BlankImages : IImageRepository
		{
			private readonly ImageList imageList = new ImageList();

			public Image GetImage (int index)
			{
				return null;
			}

			public int GetImageIndex (int index)
			{
				return -1;
			}

			public int GetImageIndex (int index, SkinColors colors)
			{
				return -1;
			}

			public Size ImageSize
			{
				get { return new Size(16, 16); }
			}

			public object ImageList
			{
				get { return imageList; }
			}
		}

		private static void Pump (int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private static string[] Descriptions (GridControl grid)
		{
			DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Description");
			return grid.Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[column.Index].Value)).ToArray();
		}

		[Fact]
		public void ErrorListWindowOpensWithItsRowsAndFollowsTheList ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				ServiceManager.Container.RegisterInstance<IWindowService>(new Windows());
				ServiceManager.Container.RegisterInstance<IDocumentService>(new Documents());
				ServiceManager.Container.RegisterInstance<IImageRepository>(new BlankImages());
				IErrorListService errorList = ServiceManager.ErrorList;
				errorList.Add(new Error(null, ErrorCategory.Error, "Unknown column 'a'", "a.sql", TextSpan.Empty));
				errorList.Add(new Error(null, ErrorCategory.Warning, "Implicit conversion", "b.sql", TextSpan.Empty));

				using (Form form = new Form())
				{
					ErrorListControl control = new ErrorListControl { Dock = DockStyle.Fill };
					form.Controls.Add(control);
					form.Show();
					Pump(100);
					GridControl grid = control.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<GridControl>().Single();
					Assert.Equal(new[] { "Unknown column 'a'", "Implicit conversion" }, Descriptions(grid));

					// Later changes reach the window on its timer.
					errorList.Add(new Error(null, ErrorCategory.Message, "3 rows affected", "a.sql", TextSpan.Empty));
					Pump(600);
					Assert.Equal(3, grid.Rows.Count);
					Assert.Equal("3 rows affected", Descriptions(grid)[2]);

					errorList.RemoveErrors("b.sql");
					Pump(600);
					Assert.Equal(new[] { "Unknown column 'a'", "3 rows affected" }, Descriptions(grid));

					errorList.Clear();
					Pump(600);
					Assert.Equal(0, grid.Rows.Count);
				}
			}
		}
	}
}
