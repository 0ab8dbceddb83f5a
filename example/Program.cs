/*
 * Builds a small nested JSON tree: an object holding a dictionary of two strings, an array of
 * three ints and a double. It then prints every node by walking recursively with a dotted or
 * indexed path and the node's type tag. Last, it shows that building a node from a float throws.
 */
using System;
using System.Collections.Generic;
using JBusType;

// Wrap a few values into one structure.
JSON root = new JSON(new Dictionary<string, JSON>
{
	{ "names", new JSON(new Dictionary<string, string> { { "first", "Ada" }, { "last", "Lovelace" } }) },
	{ "scores", new JSON(new[] { 90, 85, 77 }) },
	{ "ratio", new JSON(0.75) },
});

// Walk it and print each node's type and value.
void Print(string path, JSON node)
{
	switch (node.getType())
	{
		case json_t.Object:
			Console.WriteLine($"{path}: Object");
			foreach (var member in node.asObject())
				Print($"{path}.{member.Key}", member.Value);
			break;
		case json_t.Array:
			Console.WriteLine($"{path}: Array");
			IList<JSON> items = node.asArray();
			for (int i = 0; i < items.Count; ++i)
				Print($"{path}[{i}]", items[i]);
			break;
		case json_t.String:
			Console.WriteLine($"{path}: String \"{node.asString()}\"");
			break;
		case json_t.NumberFloat:
			Console.WriteLine($"{path}: NumberFloat {node.asDouble()}");
			break;
		default:
			// The integer scores land here and are printed through asNumber as a long.
			Console.WriteLine($"{path}: {node.getType()} {node.asNumber()}");
			break;
	}
}

Print("root", root);

// An unsupported type is refused.
try
{
	// A float is not among the accepted types, so the constructor throws and only its message is
	// printed.
	new JSON(1.5f);
}
catch (Exception e)
{
	Console.WriteLine($"float: {e.Message}");
}
