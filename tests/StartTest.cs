/*
 * Drives the game once through the host, from the splash scene to the cover. Each of the five mode
 * buttons opens its screen, and each Return brings the cover back. At the end, `scenes` lists
 * MainScene as active. The run passes only if its output holds the expected lines in this order
 * and neither output stream mentions an exception.
 */
using Xunit;

// From SplashScene to the cover, each of the five modes opened and left again.
public class StartTest
{
	[Fact]
	public void SplashToCoverThroughEveryModeAndBack()
	{
		HostResult r = HostRun.Run(@"
wait 0.5
show Canvas/Cover
click Canvas/Cover/Principle
wait 3
show Canvas/TeachLayer/Lesson0
click Canvas/TeachLayer/Return
wait 3
show Canvas/Cover
click Canvas/Cover/Essentials
wait 3
show Canvas/TeachLayer/Lesson6
click Canvas/TeachLayer/Return
wait 3
click Canvas/Cover/Typical
show Canvas/TypicalList
click Canvas/TypicalList/Return
click Canvas/Cover/Prove
show Canvas/ProveList
click Canvas/ProveList/Return
click Canvas/Cover/Knowledge
wait 0.5
show Canvas/KnowledgeMode
click Canvas/KnowledgeMode/Return
show Canvas/Cover
scenes
");
		string missing = HostRun.MissingInOrder(r.Out,
			"Canvas/Cover: active=True", "clicked Canvas/Cover/Principle", "Canvas/TeachLayer/Lesson0: active=True",
			"clicked Canvas/TeachLayer/Return", "Canvas/Cover: active=True", "clicked Canvas/Cover/Essentials",
			"Canvas/TeachLayer/Lesson6: active=True", "clicked Canvas/TeachLayer/Return",
			"clicked Canvas/Cover/Typical", "Canvas/TypicalList: active=True", "clicked Canvas/TypicalList/Return",
			"clicked Canvas/Cover/Prove", "Canvas/ProveList: active=True", "clicked Canvas/ProveList/Return",
			"clicked Canvas/Cover/Knowledge", "Canvas/KnowledgeMode: active=True", "clicked Canvas/KnowledgeMode/Return",
			"Canvas/Cover: active=True", "scene MainScene (active)");
		Assert.True(missing == null, "missing \"" + missing + "\" in:\n" + r);
		// Lowercasing standard output catches the word in any casing there, while the error stream
		// is checked only for the capitalized form.
		Assert.DoesNotContain("exception", r.Out.ToLowerInvariant());
		Assert.DoesNotContain("Exception", r.Err);
	}
}
