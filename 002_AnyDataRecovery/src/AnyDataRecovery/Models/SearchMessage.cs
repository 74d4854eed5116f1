namespace AnyDataRecovery.Models
{
    /// <summary>
    /// A message to the precise scan page: its title (one of Constants) and its body.
    /// </summary>
    public class SearchMessage
    {
        public string Title { get; set; }

        public object Body { get; set; }
    }
}
