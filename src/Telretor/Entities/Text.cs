namespace Telretor.Entities
{
    /// <summary>
    /// A text shown from a format such as "{0}:{1}" and the values given to it.
    /// </summary>
    public class Text : Node
    {
        public string format = "{0}";
        public string text;

        public void SetData(params object[] values)
        {
            text = string.Format(format, values);
        }
    }
}
