/*
 * Snapshots the PDF page-layout options (paper kind, paper size, orientation and font scale) into
 * settable properties for XML serialization.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Devart.SytaTor.Documenter.Serialization
{
	[Serializable]
	public class PdfOptionsSerializationModel
	{
		private PaperKind m_paperKind;
		private SizeF m_paperSize;
		private bool m_landscape;
		private int m_fontScale;

		/// <summary>
		/// Parameterless construction, which XmlSerializer uses, starts from a fresh
		/// PdfFormatOptions, so an element missing from the XML keeps that object's defaults rather
		/// than zero.
		/// </summary>
		public PdfOptionsSerializationModel() : this(new PageLayoutOptions.PdfFormatOptions())
		{ }

		/// <summary>
		/// Copies each value through the options' getter methods, so the model keeps its own values
		/// and does not track later changes to pdfOptions.
		/// </summary>
		internal PdfOptionsSerializationModel(PageLayoutOptions.PdfFormatOptions pdfOptions)
		{
			PaperKind = pdfOptions.GetPaperKind();
			PaperSize = pdfOptions.GetPaperSize();
			Landscape = pdfOptions.GetLandscape();
			FontScale = pdfOptions.GetFontScale();
		}

		public PaperKind PaperKind
		{
			get { return m_paperKind; }
			set { m_paperKind = value; }
		}

		public SizeF PaperSize
		{
			get { return m_paperSize; }
			set { m_paperSize = value; }
		}

		public bool Landscape
		{
			get { return m_landscape; }
			set { m_landscape = value; }
		}

		public int FontScale
		{
			get { return m_fontScale; }
			set { m_fontScale = value; }
		}
	}
}
