/*
 * Checks BaseObject.Clone through two small subclasses. Lists and dictionaries of items come back
 * as new containers holding new items with the same field values. Null fields stay null, and the
 * original object's containers still hold their own items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pentasol;
using Xunit;

public class BaseObjectTests
{
	public class Item : BaseObject
	{
		public string name;
	}

	public class Holder : BaseObject
	{
		public ArrayList items = new ArrayList();
		public int count;
		public string title;
		public int[] numbers;
		public List<Item> list = new List<Item>();
		public Dictionary<string, Item> byName = new Dictionary<string, Item>();
	}

	[Fact]
	public void CloneCopiesListsAndTheirItems()
	{
		Holder holder = new Holder();
		holder.count = 2;
		holder.items.Add(new Item { name = "a" });
		holder.items.Add(new Item { name = "b" });

		// Clone returns object, so the copy is cast back to the subclass.
		Holder copy = (Holder)holder.Clone();
		Assert.Equal(2, copy.count);
		Assert.NotSame(holder.items, copy.items);
		Assert.Equal(2, copy.items.Count);
		for (int i = 0; i < 2; i++)
		{
			Assert.NotSame(holder.items[i], copy.items[i]);
			Assert.Equal(((Item)holder.items[i]).name, ((Item)copy.items[i]).name);
		}
	}

	[Fact]
	public void CloneKeepsNullFieldsAndLeavesTheOriginalsListAndDictionaryAlone()
	{
		Holder holder = new Holder();
		Item item = new Item { name = "a" };
		holder.list.Add(item);
		holder.byName["a"] = item;

		Holder copy = (Holder)holder.Clone();
		Assert.Null(copy.title);
		Assert.Null(copy.numbers);
		// Cloning must not swap or copy the items inside the original's own list and dictionary.
		Assert.Same(item, holder.list[0]);
		Assert.Same(item, holder.byName["a"]);
		// The copy holds a different instance, with the same name, under both the list index and
		// the dictionary key.
		Assert.NotSame(item, copy.list[0]);
		Assert.NotSame(item, copy.byName["a"]);
		Assert.Equal("a", copy.byName["a"].name);
	}
}
