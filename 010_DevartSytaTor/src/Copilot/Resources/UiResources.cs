namespace Devart.SytaTor.Copilot.Resources
{
    /// <summary>
    /// The assistant's UI text for MySQL, where a database is called a database.
    /// </summary>
    public class UiResources : IUiResources
    {
        public string Database => "Database";
    }
}
