using System.Collections.Generic;
using myJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WireFormatTests
{
    [Fact]
    public void AnswerGivesEachValuesFieldInItsShape()
    {
        var response = Json.DeserializeObject(
            "{\"Status\":1,\"Error\":\"\",\"VType\":\"\"," +
            "\"Values\":\"{\\\"Level\\\":\\\"3\\\",\\\"Gold\\\":\\\"120\\\"}\"," +
            "\"Values2\":\"[{\\\"Id\\\":\\\"0\\\"},{\\\"Id\\\":\\\"7\\\",\\\"Level\\\":\\\"2\\\"}]\"," +
            "\"Values3\":\"{\\\"Helmet\\\":{\\\"Id\\\":\\\"4\\\",\\\"Armor\\\":\\\"6\\\"},\\\"Cape\\\":[],\\\"Leg\\\":{\\\"Id\\\":\\\"5\\\"}}\"}");

        Assert.Equal(1, response.Status);
        var character = Assert.IsType<Dictionary<string, string>>(response.Values_prop);
        Assert.Equal("120", character["Gold"]);
        var bag = Assert.IsType<List<Dictionary<string, string>>>(response.Values_prop2);
        Assert.Equal(2, bag.Count);
        Assert.Equal("2", bag[1]["Level"]);
        var worn = Assert.IsType<Dictionary<string, Dictionary<string, string>>>(response.Values_prop3);
        Assert.Equal("6", worn["Helmet"]["Armor"]);
        Assert.Empty(worn["Cape"]);
        Assert.Equal("5", worn["Leg"]["Id"]);
    }

    [Fact]
    public void PlainValuesReadAsNumberTextListOrNothing()
    {
        Assert.Equal(42, Server.Values.stringToObject("42"));
        Assert.Equal("Ready", Server.Values.stringToObject("\"Ready\""));
        Assert.Equal(new[] { "a", "b" }, Server.Values.stringToObject("[\"a\",\"b\"]"));
        Assert.Null(Server.Values.stringToObject(""));
    }

    [Fact]
    public void RequestValuesTravelAsTheProjectsOwnText()
    {
        var request = new Server.JsonRequest { Data = { Values = new List<string> { "Bob", "pvp" } } };
        Assert.Equal("[\"Bob\",\"pvp\"]", request.Data.Values);
        var failed = Json.DeserializeObject(Json.SerializeObject(new Server.JsonResponse { Status = -2, Error = "down", Values_prop = null }));
        Assert.Equal(-2, failed.Status);
        Assert.Equal("down", failed.Error);
        Assert.Null(failed.Values_prop);
    }
}
