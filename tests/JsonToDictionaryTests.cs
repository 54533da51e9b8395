/*
 * Checks that JsonToDictionary.ToDictionary turns arrays of objects into lists of dictionaries and
 * keeps JSON null as null.
 */
using System.Collections.Generic;
using AlveNia.Common;
using Xunit;

public class JsonToDictionaryTests
{
    [Fact]
    public void ReadsObjectsArraysUnderListNestedListsAndNull()
    {
        Dictionary<string, object> map = JsonToDictionary.ToDictionary("{\"name\": \"Bart\", \"bounty\": 900, \"gang\": [{\"id\": \"1\"}, {\"id\": \"2\"}], \"horse\": null}");
        // Scalars stay as raw JSON text: strings keep their quotes, and 900 comes back as the
        // string "900".
        Assert.Equal("\"Bart\"", map["name"]);
        Assert.Equal("900", map["bounty"]);
        Assert.Null(map["horse"]);
        var gang = (List<Dictionary<string, object>>)map["gang"];
        Assert.Equal(new object[] { "\"1\"", "\"2\"" }, gang.ConvertAll(g => g["id"]));

        // A top-level array is stored in the result under the key "List".
        var list = (List<Dictionary<string, object>>)JsonToDictionary.ToDictionary("[{\"a\": 1}, {\"a\": 2}]")["List"];
        Assert.Equal(2, list.Count);
        Assert.Equal("2", list[1]["a"]);
    }
}
