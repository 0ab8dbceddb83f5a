/*
 * xUnit tests pin down the JSON wrapper. A new node takes a json_t tag from the exact .NET type of
 * its value, and collections are either kept as given or rebuilt from new nodes. Typed accessors
 * read the value back strictly, while asNumber converts, and asObject and asArray walk nested
 * structures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JBusType;
using Xunit;

public class JSONTests
{
	// Job 1: wrap a value and tell its type.
	[Fact]
	public void WrapsValuesAndTellsTheirType()
	{
		JSON node = new JSON();
		Assert.Equal(json_t.Null, node.getType());
		node.setValue("text");
		Assert.Equal(json_t.String, node.getType());
		node.setValue(null);
		Assert.Equal(json_t.Null, node.getType());
	}

	/// <summary>
	/// Each value arrives boxed as object, so the tag comes from its runtime type: a byte counts as
	/// Number, a double as NumberFloat and a byte array as Binary.
	/// </summary>
	[Theory]
	[InlineData(true, json_t.Boolean)]
	[InlineData(1, json_t.Number)]
	[InlineData(1u, json_t.Number)]
	[InlineData(1L, json_t.Number)]
	[InlineData(1UL, json_t.Number)]
	[InlineData((byte)1, json_t.Number)]
	[InlineData(1.0, json_t.NumberFloat)]
	[InlineData(new byte[] { 1 }, json_t.Binary)]
	public void TableTypesAreTaggedByExactType(object value, json_t type)
	{
		Assert.Equal(type, new JSON(value).getType());
	}

	[Fact]
	public void CopyingANodeSharesItsCollection()
	{
		JSON source = new JSON(new List<JSON>());
		JSON copy = new JSON(source);
		Assert.Equal(json_t.Array, copy.getType());
		// The copy holds the same list instance, so adding one item through it leaves the source
		// with exactly one item.
		copy.asArray().Add(new JSON(1));
		Assert.Single(source.asArray());
	}

	[Fact]
	public void OtherCollectionsOfNodesAreKeptByInterface()
	{
		// Neither type is a Dictionary or a List, yet Assert.Same checks that the very same
		// instance comes back.
		var sorted = new SortedDictionary<string, JSON>();
		var collection = new Collection<JSON>();
		JSON obj = new JSON(sorted);
		JSON arr = new JSON(collection);
		Assert.Equal(json_t.Object, obj.getType());
		Assert.Same(sorted, obj.asObject());
		Assert.Equal(json_t.Array, arr.getType());
		Assert.Same(collection, arr.asArray());
	}

	[Fact]
	public void StringAndBoolDictionariesBecomeObjectsOfNewNodes()
	{
		// These values are not nodes, so each entry gets a new node, and the null string becomes a
		// Null node.
		JSON strings = new JSON(new Dictionary<string, string> { { "a", "x" }, { "b", null } });
		JSON bools = new JSON(new SortedDictionary<string, bool> { { "c", true } });
		Assert.Equal(json_t.Object, strings.getType());
		Assert.Equal("x", strings.asObject()["a"].asString());
		Assert.Equal(json_t.Null, strings.asObject()["b"].getType());
		Assert.Equal(json_t.Object, bools.getType());
		Assert.True(bools.asObject()["c"].asBool());
	}

	[Fact]
	public void ArraysAreWrappedElementByElement()
	{
		// Mixed elements are wrapped one at a time, and a null element becomes a Null node.
		JSON node = new JSON(new object[] { 7, null, "s" });
		Assert.Equal(json_t.Array, node.getType());
		IList<JSON> items = node.asArray();
		Assert.Equal(7, items[0].asInt32());
		Assert.Equal(json_t.Null, items[1].getType());
		Assert.Equal("s", items[2].asString());
	}

	public static IEnumerable<object[]> Unsupported()
	{
		yield return new object[] { 1.5f };
		yield return new object[] { new List<string>() };
		// A single float inside an otherwise valid array is enough to make the whole array fail.
		yield return new object[] { new object[] { 1, 1.5f } };
	}

	[Theory]
	[MemberData(nameof(Unsupported))]
	public void UnsupportedTypesThrow(object value)
	{
		Exception e = Assert.Throws<Exception>(() => new JSON(value));
		Assert.Equal("Invalid JSON Type", e.Message);
	}

	// Job 2: read a node back as a .NET value.
	[Fact]
	public void ReadsValuesBack()
	{
		Assert.Equal("s", new JSON("s").asString());
		Assert.True(new JSON(true).asBool());
		Assert.Equal(-3, new JSON(-3).asInt32());
		Assert.Equal(-4L, new JSON(-4L).asInt64());
		Assert.Equal(5u, new JSON(5u).asUInt32());
		Assert.Equal(6UL, new JSON(6UL).asUInt64());
		Assert.Equal(1.5, new JSON(1.5).asDouble());
		Assert.Equal(2.5, new JSON(2.5).asNumberFloat());
		Assert.Equal(new byte[] { 9 }, new JSON(new byte[] { 9 }).asBytes());
		Assert.Equal(8L, new JSON((byte)8).asNumber());
	}

	[Fact]
	public void AsStringTellsUnsetFromNotAString()
	{
		// An unset node gives an empty string, while a non-string node gives null, so the two
		// cases stay distinct.
		Assert.Equal("", new JSON().asString());
		Assert.Null(new JSON(1).asString());
	}

	[Fact]
	public void TypedAccessorsNeedTheExactStoredType()
	{
		// The expected InvalidCastException matches unboxing to a different type, so an int cannot
		// be read as a long. An unset node throws on asBool but gives null from asBytes.
		Assert.Throws<InvalidCastException>(() => new JSON(5).asInt64());
		Assert.Throws<InvalidCastException>(() => new JSON((byte)5).asInt32());
		Assert.Throws<InvalidCastException>(() => new JSON("x").asBytes());
		Assert.Throws<NullReferenceException>(() => new JSON().asBool());
		Assert.Null(new JSON().asBytes());
	}

	[Fact]
	public void AsNumberConvertsAnyStoredNumber()
	{
		// The midpoints 2.5 and 3.5 become 2 and 4, each rounding to its even neighbour, and an
		// unset node gives 0.
		Assert.Equal(2L, new JSON(2.5).asNumber());
		Assert.Equal(4L, new JSON(3.5).asNumber());
		Assert.Equal(7L, new JSON(7u).asNumber());
		Assert.Equal(0L, new JSON().asNumber());
	}

	// Job 3: walk a structure.
	[Fact]
	public void WalksAStructure()
	{
		JSON root = new JSON(new Dictionary<string, JSON>
		{
			{ "list", new JSON(new[] { 1, 2 }) },
		});
		Assert.Equal(2, root.asObject()["list"].asArray()[1].asInt32());
	}

	[Fact]
	public void WalkingTheWrongKindGivesNull()
	{
		// Asking for the wrong kind of container returns null rather than throwing.
		Assert.Null(new JSON(new List<JSON>()).asObject());
		Assert.Null(new JSON(new Dictionary<string, JSON>()).asArray());
		Assert.Null(new JSON().asArray());
	}
}
