namespace Server
{
    /// <summary>
    /// What Server.sendRequest posts, as LitJson text, in the form field request78bt.
    /// </summary>
    class JsonRequest
    {
        public string ConnectPassword { get; set; }
        public string UserName { get; set; }
        public RequestData Data { get; } = new RequestData();
    }

    class RequestData
    {
        private string values;

        public string Page { get; set; }
        public string Option { get; set; }

        /// <summary>
        /// Holds the values as the text that Values.objectToString writes.
        /// </summary>
        public object Values
        {
            get { return values; }
            set { values = global::Server.Values.objectToString(value); }
        }
    }
}
