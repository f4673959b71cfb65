/*
 * Holds constant texts of the Generate Documentation dialog: format tab captions, toolbar buttons
 * and dialog buttons. Each getter returns the same literal on every read.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the Generate Documentation dialog.
	/// </summary>
	public static partial class DocumenterRes
	{
		/// <summary>
		/// The three format pages and the three format buttons share the names HTML, PDF and
		/// Markdown.
		/// </summary>
		public static string GenerateDocumentationForm_pageHtml_Text
		{
			get { return "HTML"; }
		}

		public static string GenerateDocumentationForm_pagePdf_Text
		{
			get { return "PDF"; }
		}

		public static string GenerateDocumentationForm_pageMarkdown_Text
		{
			get { return "Markdown"; }
		}

		public static string GenerateDocumentationForm_bar_Text
		{
			get { return "Tools"; }
		}

		public static string GenerateDocumentationForm_btnHtml_Caption
		{
			get { return "HTML"; }
		}

		public static string GenerateDocumentationForm_btnPdf_Caption
		{
			get { return "PDF"; }
		}

		public static string GenerateDocumentationForm_btnMarkdown_Caption
		{
			get { return "Markdown"; }
		}

		/// <summary>
		/// Returns the control's own name rather than a readable label.
		/// </summary>
		public static string GenerateDocumentationForm_standaloneBarDockControl_Text
		{
			get { return "standaloneBarDockControl1"; }
		}

		/// <summary>
		/// An ampersand marks the following letter as the button's access key, so Alt+C and Alt+G
		/// work here.
		/// </summary>
		public static string GenerateDocumentationForm_btnCancel_Text
		{
			get { return "&Cancel"; }
		}

		public static string GenerateDocumentationForm_btnGenerate_Text
		{
			get { return "&Generate"; }
		}

		public static string GenerateDocumentationForm_btnSaveAsCommandLine_Text
		{
			get { return "Save &Command Line..."; }
		}

		/// <summary>
		/// The title of the dialog window itself.
		/// </summary>
		public static string GenerateDocumentationForm_this_Text
		{
			get { return "Generate Documentation"; }
		}
	}
}
