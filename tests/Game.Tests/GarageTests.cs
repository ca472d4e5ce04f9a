using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

public class GarageTests
{
	readonly ITestOutputHelper o;
	public GarageTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		GamePlayer p = Play.Veteran(out _);
		p.Frames(5);
		o.WriteLine(p.TakeLog());
		foreach (var t in p.Texts()) o.WriteLine(t);
	}
}
