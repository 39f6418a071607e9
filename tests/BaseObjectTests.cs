using System;
using System.Collections;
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
	}

	[Fact]
	public void CloneCopiesListsAndTheirItems()
	{
		Holder holder = new Holder();
		holder.count = 2;
		holder.items.Add(new Item { name = "a" });
		holder.items.Add(new Item { name = "b" });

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
}
