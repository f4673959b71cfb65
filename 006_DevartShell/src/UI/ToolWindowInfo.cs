using System;
using Devart.Shell.Core.Interfaces.Services.Window;
using Devart.Shell.Drawing;

namespace Devart.Shell.UI
{
	/// <summary>
	/// A tool window a module provides: the window service shows the control CreateToolWindowControl makes, the first time
	/// the window is shown; a window whose Feature is off is not offered.
	/// </summary>
	public abstract class ToolWindowInfo : IToolWindowInfo
	{
		protected ToolWindowInfo(Guid id, string caption, ImageDescriptor image)
		{
			Id = id;
			Caption = caption;
			Image = image;
		}

		public Guid Id { get; }

		public string Caption { get; }

		public ImageDescriptor Image { get; }

		public virtual string Feature
		{
			get { return null; }
		}

		public virtual HideOnCloseMode HideOnApplicationClose
		{
			get { return HideOnCloseMode.None; }
		}

		public virtual bool Pinned
		{
			get { return false; }
		}

		public virtual DockingSide DockingSide
		{
			get { return DockingSide.Bottom; }
		}

		public virtual int? Width
		{
			get { return null; }
		}

		public abstract IToolWindowControl CreateToolWindowControl();
	}
}
