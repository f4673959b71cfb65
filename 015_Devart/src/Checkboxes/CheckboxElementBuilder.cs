/*
 * Renders one HTML checkbox input carrying data-toggle attributes, which a client-side toggle
 * script can read to draw it as an on/off switch. Callers set the properties first and then call
 * Build. Build reads them once and writes a single self-closing input tag through the
 * HtmlTextWriter returned by CreateHtmlWriter for the given writer. An optional attribute is left
 * out when its property is empty, zero or false. An unconfigured builder therefore writes only
 * type, data-toggle and data-style, plus data-size, because Mini starts true.
 */
using Devart.SytaTor.Documenter;
using System.IO;

namespace Checkboxes
{
   class CheckboxElementBuilder : IElementBuilder
   {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public CheckboxElementBuilder()
      {
         // Mini is the only option with a non-default start value, so data-size="mini" is written
         // unless a caller sets Mini to false. The string options start as null, Checked as false
         // and ToggleWidth as 0, so all of them are skipped.
         this.Mini = true;
      }

      private string cssClass;

      public string CssClass
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.cssClass;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.cssClass = value;
         }
      }

      private string id;

      public string Id
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.id;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.id = value;
         }
      }

      private bool mini;

      public bool Mini
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.mini;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.mini = value;
         }
      }

      private bool isChecked;

      public bool Checked
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.isChecked;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.isChecked = value;
         }
      }

      private string onText;

      public string OnText
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.onText;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.onText = value;
         }
      }

      private string offText;

      public string OffText
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.offText;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.offText = value;
         }
      }

      /// <summary>
      /// Only values above zero reach the output, as data-width; zero or a negative width leaves
      /// the attribute out entirely.
      /// </summary>
      private int toggleWidth;

      public int ToggleWidth
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.toggleWidth;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         set
         {
            this.toggleWidth = value;
         }
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void Build(TextWriter writer)
      {
         using (System.Web.UI.HtmlTextWriter html = HtmlRendering.HtmlWriterHelper.CreateHtmlWriter(writer))
         {
            // WriteBeginTag writes "<input" and leaves the tag open, so every following
            // WriteAttribute lands inside that tag until the explicit " />" closes it.
            html.WriteBeginTag("input");
            // A null or empty class or id is skipped rather than written as an empty attribute.
            if (!string.IsNullOrEmpty(this.CssClass))
            {
               html.WriteAttribute("class", this.CssClass);
            }
            if (!string.IsNullOrEmpty(this.Id))
            {
               html.WriteAttribute("id", this.Id);
            }
            html.WriteAttribute("type", "checkbox");
            html.WriteAttribute("data-toggle", "toggle");
            html.WriteAttribute("data-style", "android");
            if (this.ToggleWidth > 0)
            {
               // For example, a ToggleWidth of 120 is written as data-width="120".
               html.WriteAttribute("data-width", this.ToggleWidth.ToString());
            }
            if (this.Mini)
            {
               html.WriteAttribute("data-size", "mini");
            }
            if (!string.IsNullOrEmpty(this.OnText))
            {
               html.WriteAttribute("data-on", this.OnText);
            }
            if (!string.IsNullOrEmpty(this.OffText))
            {
               html.WriteAttribute("data-off", this.OffText);
            }
            // The attribute appears only when Checked is true, and its value is bool.ToString(),
            // so the output is checked="True". HTML treats the mere presence of checked as a
            // checked box.
            if (this.Checked)
            {
               html.WriteAttribute("checked", this.Checked.ToString());
            }
            // This closes the tag left open by WriteBeginTag, giving the self-closing form; no
            // WriteEndTag follows.
            html.Write(" />");
         }
      }

   }
}
