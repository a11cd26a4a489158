/*
 * Checks how server messages are read and written: a response whose Values fields are JSON text
 * nested inside the outer JSON, plain value strings read back as numbers, text, lists or
 * dictionaries, and request values set from a list. The assembly-wide attribute turns off parallel
 * test runs, so tests that write shared static state, such as GameLogic's dictionaries, never run
 * at the same time.
 */
using System.Collections.Generic;
using System.Linq;
using myJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WireFormatTests
{
    [Fact]
    public void AnswerGivesEachValuesFieldInItsShape()
    {
        // Each Values field is itself a JSON string, so its quotes are escaped twice.
        var response = Json.DeserializeObject(
            "{\"Status\":1,\"Error\":\"\",\"VType\":\"\"," +
            "\"Values\":\"{\\\"Level\\\":\\\"3\\\",\\\"Gold\\\":\\\"120\\\"}\"," +
            "\"Values2\":\"[{\\\"Id\\\":\\\"0\\\"},{\\\"Id\\\":\\\"7\\\",\\\"Level\\\":\\\"2\\\"}]\"," +
            "\"Values3\":\"{\\\"Helmet\\\":{\\\"Id\\\":\\\"4\\\",\\\"Armor\\\":\\\"6\\\"},\\\"Cape\\\":[],\\\"Leg\\\":{\\\"Id\\\":\\\"5\\\"}}\"}");

        Assert.Equal(1, response.Status);
        // The three fields come back in three shapes: a flat dictionary, a list of dictionaries,
        // and a dictionary of dictionaries.
        var character = Assert.IsType<Dictionary<string, string>>(response.Values_prop);
        Assert.Equal("120", character["Gold"]);
        var bag = Assert.IsType<List<Dictionary<string, string>>>(response.Values_prop2);
        Assert.Equal(2, bag.Count);
        Assert.Equal("2", bag[1]["Level"]);
        var worn = Assert.IsType<Dictionary<string, Dictionary<string, string>>>(response.Values_prop3);
        Assert.Equal("6", worn["Helmet"]["Armor"]);
        // An empty array at Cape becomes an empty dictionary, not a failure.
        Assert.Empty(worn["Cape"]);
        Assert.Equal("5", worn["Leg"]["Id"]);
    }

    [Fact]
    public void PlainValuesReadAsNumberTextListOrNothing()
    {
        // "42" becomes an int and "1.5" a float, while quoted input stays text.
        Assert.Equal(42, Server.Values.stringToObject("42"));
        Assert.Equal("Ready", Server.Values.stringToObject("\"Ready\""));
        Assert.Equal(new[] { "a", "b" }, Server.Values.stringToObject("[\"a\",\"b\"]"));
        // An empty string gives null.
        Assert.Null(Server.Values.stringToObject(""));
        Assert.Equal(new[] { "a" }, Server.Values.stringToObject("[\"a\"]"));
        Assert.Equal(new string[0], Server.Values.stringToObject("[]"));
        Assert.Equal(1.5f, Server.Values.stringToObject("1.5"));
        // A dot and a space inside quotes keep the value as text rather than a number.
        Assert.Equal("St. Anna", Server.Values.stringToObject("\"St. Anna\""));
    }

    [Fact]
    public void ObjectsReadWithSpacesOrNothingInsideAndListsRoundTrip()
    {
        // A space after the comma between objects still splits the list into two entries.
        var spaced = Assert.IsType<List<Dictionary<string, string>>>(Server.Values.stringToObject("[{\"Id\":\"1\"}, {\"Id\":\"2\"}]"));
        Assert.Equal("2", spaced[1]["Id"]);
        Assert.Empty(Assert.IsType<Dictionary<string, string>>(Server.Values.stringToObject("{}")));
        var list = new List<Dictionary<string, string>> { new Dictionary<string, string> { ["Id"] = "1" }, new Dictionary<string, string> { ["Id"] = "2" } };
        // objectToString output read back by stringToObject gives the same Ids in the same order.
        var back = Assert.IsType<List<Dictionary<string, string>>>(Server.Values.stringToObject(Server.Values.objectToString(list)));
        Assert.Equal(new[] { "1", "2" }, back.Select(d => d["Id"]));
    }

    [Fact]
    public void RequestValuesTravelAsTheProjectsOwnText()
    {
        // Assigning a List<string> to Values stores it as JSON array text.
        var request = new Server.JsonRequest { Data = { Values = new List<string> { "Bob", "pvp" } } };
        Assert.Equal("[\"Bob\",\"pvp\"]", request.Data.Values);
        // A failed response with null values survives a serialize and deserialize round trip.
        var failed = Json.DeserializeObject(Json.SerializeObject(new Server.JsonResponse { Status = -2, Error = "down", Values_prop = null }));
        Assert.Equal(-2, failed.Status);
        Assert.Equal("down", failed.Error);
        Assert.Null(failed.Values_prop);
    }
}
