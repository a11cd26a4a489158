namespace Server
{
    /// <summary>
    /// The server's answer. The three Values fields travel as text; the _prop members give them as
    /// the objects that Values.stringToObject reads from that text.
    /// </summary>
    class JsonResponse
    {
        public int Status { get; set; }
        public string Error { get; set; }
        public string VType { get; set; }
        public string Values { get; set; }
        public string Values2 { get; set; }
        public string Values3 { get; set; }

        public object Values_prop
        {
            get { return read(Values); }
            set { Values = global::Server.Values.objectToString(value); }
        }

        public object Values_prop2
        {
            get { return read(Values2); }
            set { Values2 = global::Server.Values.objectToString(value); }
        }

        public object Values_prop3
        {
            get { return read(Values3); }
            set { Values3 = global::Server.Values.objectToString(value); }
        }

        private static object read(string text)
        {
            return text == null ? null : global::Server.Values.stringToObject(text);
        }
    }
}
