namespace CopilotViews
{
	using DevExpress.XtraBars.Navigation;

	/// <summary>
	/// Represents a group of UI elements in accordion control for history session.
	/// </summary>
	internal class HistoryGroup : AccordionControlElement
	{
		/// <summary>
		/// Hover state is only stored here; this class never sets it and never repaints on a
		/// change.
		/// </summary>
		private bool isHovered;
		/// <summary>
		/// Initializes a new instance of the <see cref="HistoryGroup"/> class.
		/// </summary>
		public HistoryGroup()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HistoryGroup"/> class with the specified <see cref="ElementStyle"/> value.
		/// </summary>
		/// <param name="style"><see cref="ElementStyle"/>.</param>
		public HistoryGroup(ElementStyle style)
			: base(style)
		{
		}

		/// <summary>
		/// Gets or sets s value indicating whether control element hovered.
		/// </summary>
		public bool Hovered
		{
			get => this.isHovered;
			set => this.isHovered = value;
		}
	}
}
