using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchTests {
	readonly ITestOutputHelper output;
	public ScratchTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Survival() {
		Stopwatch sw = Stopwatch.StartNew();
		Play play = Play.Level("survival_01").Do("wait 1");
		output.WriteLine("enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length + " left " + LevelManager.current.GetComponent<SurvivalBasedLevel>().enemiesLeft);
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) output.WriteLine(e.name + " " + e.transform.position);
		play.Do("wait 10");
		output.WriteLine("time " + sw.ElapsedMilliseconds);
		foreach (string l in play.log) output.WriteLine(l);
	}
}
