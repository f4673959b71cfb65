namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// The image file of an object type in the documentation's images folder. The program holds no
    /// art: every type shows the blank placeholder the "Html" folder ships.
    /// </summary>
    public class HtmlImageProvider : IHtmlImageProvider
    {
        public string GetImage(string objectType)
        {
            return "blank.png";
        }
    }
}
