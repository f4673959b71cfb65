/*
 * Wraps a DevExpress tree list node in a view model that caches the node's name and image indexes,
 * plus a DocModel whose Uid and Included flag back it. SetNativeNode binds a TreeListNode and
 * pushes the cached state into it. After binding, the image setters keep the native node in sync,
 * and CheckState, LoadingImage, CancelWaiting and ExpandNode all work directly on it. Parent finds
 * its view model by reading the parent native node's Tag. While children load, BeginWaiting starts
 * a timer that cycles loading-animation frames into LoadingImage, and each change refreshes the
 * node; EndWaiting or Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Devart.SytaTor.UI;
using DevExpress.XtraTreeList.Nodes;

namespace Devart.SytaTor.Documenter.ViewModel
{
	[DebuggerDisplay("{" + nameof(Uid) + "}")]
	public class TreeNodeViewModel: IDisposable
	{
		private DocModel m_docModel;
		private TreeListNode m_nativeNode;
		/// <summary>
		/// Both indexes start at -1 and are pushed to the native node when SetNativeNode is called.
		/// </summary>
		private int m_imageIndex = -1;
		private int m_stateImageIndex = -1;
		private Image m_loadingImage;
		private WaitingIndicator m_waitingController;
		private string m_name;
		private string m_uid;
		private bool m_allowFilter;
		private List<TreeNodeViewModel> m_nodes;

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TreeNodeViewModel(string name, bool hasChild)
		{
			AllowFilter = true;
			Name = name;
			// Only items created with hasChild get a list; CanHaveNodes depends on this staying
			// null otherwise.
			if(hasChild)
				Nodes = new List<TreeNodeViewModel>();
			m_imageIndex = m_stateImageIndex = -1;
		}

		
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// The controller is null if waiting never started or EndWaiting ran. Stop only halts
			// the timer and keeps the indicator for a later BeginWaiting.
			if(m_waitingController != null)
				m_waitingController.Stop();
			// If a frame was showing, clearing it refreshes the bound native node.
			LoadingImage = null;
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_name;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				m_name = value;
			}
		}

		
		public int ImageIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_imageIndex;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_imageIndex = value;
				// Writes to the native node only when one is bound and the value differs; the
				// selected-state image follows the same index.
				if(m_nativeNode != null && m_nativeNode.ImageIndex != m_imageIndex)
					m_nativeNode.ImageIndex = m_nativeNode.SelectImageIndex = m_imageIndex;
			}
		}

		
		public int StateImageIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_stateImageIndex;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_stateImageIndex = value;
				if(m_nativeNode != null && m_nativeNode.StateImageIndex != m_stateImageIndex)
					m_nativeNode.StateImageIndex = m_stateImageIndex;
			}
		}

		
		public Image LoadingImage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_loadingImage;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Only a changed image triggers a repaint, and the repaint calls RefreshNode on
				// the native node, so one must be bound.
				if(m_loadingImage != value)
				{
					m_loadingImage = value;
					m_nativeNode.TreeList.RefreshNode(m_nativeNode);
				}
			}
		}

		public string Uid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_uid;
			}
			
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				m_uid = value;
			}
		}

		public DocModel DocModel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_docModel;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_docModel = value;
				// Uid is recomputed from the DocModel on every assignment, so it always matches
				// the current model.
				Uid = UidHelper.CreateUid(m_docModel);
			}
		}

		public CheckState CheckState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Read directly from the native node, so SetNativeNode must have been called
				// first.
				return m_nativeNode.CheckState;
			}
		}

		public bool Checked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The checked state lives on the DocModel rather than the native node, so DocModel
				// must be set first.
				return this.DocModel.Included;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.DocModel.Included = value;
			}
		}

		public bool AllowFilter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_allowFilter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_allowFilter = value;
			}
		}

		public TreeNodeViewModel Parent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// An unbound node, a root node, or a parent whose Tag holds something else all
				// give null.
				if(m_nativeNode == null)
					return null;
				TreeListNode parent = m_nativeNode.ParentNode;
				return parent == null ? null : parent.Tag as TreeNodeViewModel;
			}
		}

		public List<TreeNodeViewModel> Nodes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_nodes;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				m_nodes = value;
			}
		}

		public bool HasNodes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A node created with hasChild but with no children yet gives false here, while
				// CanHaveNodes gives true.
				return Nodes != null && Nodes.Count != 0;
			}
		}

		public bool CanHaveNodes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Nodes != null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetNativeNode(TreeListNode node)
		{
			m_nativeNode = node;
			// Copies the state cached before binding into the new node; column 0 shows the Name.
			m_nativeNode.ImageIndex = m_nativeNode.SelectImageIndex = ImageIndex;
			m_nativeNode.StateImageIndex = StateImageIndex;
			m_nativeNode.SetValue(0, Name);
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BeginWaiting()
		{
			// One indicator is reused across calls; Restart stops and starts the timer whether or
			// not it was already running.
			if(m_waitingController == null)
				m_waitingController = new WaitingIndicator(this);
			m_waitingController.Restart();
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EndWaiting()
		{
			// Requires a prior BeginWaiting. Disposing releases the timer, so the next
			// BeginWaiting builds a new indicator; clearing LoadingImage removes the last frame
			// shown.
			m_waitingController.Dispose();
			m_waitingController = null;
			LoadingImage = null;
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CancelWaiting()
		{
			// Restores the expand button on nodes that can have children and collapses the node,
			// so it can be expanded again later.
			if(CanHaveNodes)
				m_nativeNode.HasChildren = true;
			m_nativeNode.Expanded = false;
		}

		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ExpandNode()
		{
			m_nativeNode.Expanded = true;
		}


		#region WaitingIndicator
		/// <summary>
		/// Uses timer ticks to push the next loading frame into the owning node's LoadingImage.
		/// </summary>
		private class WaitingIndicator: IDisposable
		{
			private readonly TreeNodeViewModel m_node;
			private AnimatedImageFrames m_animatedImage = new AnimatedImageFrames(UiUtils.LoadingCircle);
			/// <summary>
			/// This is the Windows Forms Timer, because only System.Windows.Forms is imported; its
			/// ticks run on the UI thread, and its default interval of 100 ms is left unchanged.
			/// </summary>
			private Timer m_timer = new Timer();

			[MethodImpl(MethodImplOptions.NoInlining)]
			public WaitingIndicator(TreeNodeViewModel node)
			{
				m_timer.Tick += new EventHandler(OnTimerTick);
				m_node = node;
			}

			
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void OnTimerTick(object sender, EventArgs e)
			{
				// Each frame is a fresh clone, so the assignment always counts as a change and
				// refreshes the node on every tick.
				m_node.LoadingImage = m_animatedImage.NextFrame();
			}

			//Method should be called on main thread
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				// A null timer marks the indicator as disposed, so a second Dispose does nothing.
				if(m_timer != null)
				{
					Stop();
					m_timer.Dispose();
					m_timer = null;
					m_animatedImage = null;
				}
			}

			//Method should be called on main thread
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Restart()
			{
				m_timer.Stop();
				m_timer.Start();
			}

			//Method should be called on main thread
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Stop()
			{
				m_timer.Stop();
			}
		}
		#endregion


		#region AnimatedImageFrames
		/// <summary>
		/// Cycles through the frames of a multi-frame image along its first frame dimension.
		/// </summary>
		private class AnimatedImageFrames
		{
			private readonly Image m_image;
			private readonly System.Drawing.Imaging.FrameDimension m_imageframeDimention;
			private readonly int m_framesCount;
			private int m_options = -1;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public AnimatedImageFrames(Image image)
			{
				m_image = image;
				m_imageframeDimention = new System.Drawing.Imaging.FrameDimension(m_image.FrameDimensionsList[0]);
				m_framesCount = m_image.GetFrameCount(m_imageframeDimention);
			}

			
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Image GetFrame(int index)
			{
				// Selects the frame on the shared image, then returns a clone, so callers get a
				// separate Image object.
				m_image.SelectActiveFrame(m_imageframeDimention, index);
				return m_image.Clone() as Image;
			}

			
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Image NextFrame()
			{
				m_options++;
				// The counter starts at -1, so the first call yields frame 0. With 8 frames the
				// sequence runs 0 through 7, then 8 resets it to 0; the < 1 test also catches
				// negatives.
				if(m_options >= m_framesCount || m_options < 1)
					m_options = 0;
				return GetFrame(m_options);
			}
		}
		#endregion
	}
}
