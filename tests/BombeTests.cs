using Bombe;
using Xunit;

/// <summary>
/// The rules of Bombe's actions that every script rests on: unused time carried from one action to the next,
/// Repeat's count, Parallel's end, and a runner's one script at a time.
/// </summary>
public class BombeTests
{
	[Fact]
	public void SequenceCarriesLeftoverTimeIntoTheNextAction()
	{
		int calls = 0;
		var sequence = new Sequence(new Delay(1), new CallFunction(() => calls++), new Delay(0.5f));
		Assert.True(sequence.Update(0.75f, null) < 0);
		Assert.True(sequence.Update(0.5f, null) < 0);
		Assert.Equal(1, calls);
		// 0.25 s of the last update already went into the second delay.
		Assert.Equal(0.1f, sequence.Update(0.35f, null), 4);

		// Run again, it starts over; one update long enough does it all and hands back the rest.
		Assert.Equal(0.5f, sequence.Update(2f, null), 4);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void RepeatRunsCountTimesAndForeverUntilStopped()
	{
		int runs = 0;
		var twice = new Repeat(new Sequence(new Delay(1), new CallFunction(() => runs++)), 2);
		Assert.Equal(0.5f, twice.Update(2.5f, null), 4);
		Assert.Equal(2, runs);

		runs = 0;
		var instant = new Repeat(new CallFunction(() => runs++), 3);
		Assert.Equal(0f, instant.Update(0, null));
		Assert.Equal(3, runs);

		runs = 0;
		var runner = new ScriptRunner();
		runner.Run(new Repeat(new Sequence(new Delay(1), new CallFunction(() => runs++)), -1));
		for (int i = 0; i < 10; i++)
			runner.Update(1);
		Assert.Equal(10, runs);
		Assert.True(runner.running);
		runner.Stop();
		runner.Update(5);
		Assert.False(runner.running);
		Assert.Equal(10, runs);

		// Forever with no time taken: one run an update, not a hang.
		runs = 0;
		var endless = new Repeat(new CallFunction(() => runs++));
		Assert.True(endless.Update(0.1f, null) < 0);
		Assert.Equal(1, runs);
	}

	[Fact]
	public void RunningAScriptStopsTheOneTheRunnerWasRunning()
	{
		int first = 0, second = 0;
		var runner = new ScriptRunner();
		runner.Run(new Repeat(new Sequence(new Delay(1), new CallFunction(() => first++)), -1));
		runner.Update(1.5f);
		runner.Run(new Sequence(new Delay(1), new CallFunction(() => second++)));
		runner.Update(1.5f);
		Assert.Equal(1, first);
		Assert.Equal(1, second);
		Assert.False(runner.running);
	}

	[Fact]
	public void ParallelEndsWhenItsLongestChildEnds()
	{
		int calls = 0;
		var parallel = new Parallel(new Delay(2), new Sequence(new Delay(0.5f), new CallFunction(() => calls++)));
		Assert.True(parallel.Update(1, null) < 0);
		Assert.Equal(1, calls);
		Assert.Equal(0.5f, parallel.Update(1.5f, null), 4);

		// Run again, both children start over.
		Assert.True(parallel.Update(1, null) < 0);
		Assert.Equal(2, calls);
	}
}
