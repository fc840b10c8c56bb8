/*
 * Tests the Evtebex.Async deferreds (Race, All, Then, late callbacks and rejections) and a pooled
 * explosion effect whose lifetime runs on the game's timers. Deferred tests resolve and reject by
 * hand, so most checks need no frames. The timer-based checks use Frames.RunSeconds to pass the
 * one-second wait and the roughly two-second life of the explosion.
 */
using Evtebex.Async;
using Mars.Effects;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class PromiseTests
	{
		public PromiseTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void PooledExplosionPlaysOnTheTimersAndIsHandedOutAgainWhenDone()
		{
			var resources = CompositionRoot.GetResourceManager();
			// The explosion comes from the resource manager's pool, keyed by the DestroyEffects
			// value.
			var explosion = resources.GetFromPool<DestroyEffects, PterosaurExplosion>(DestroyEffects.PterosaurExplosion);
			Frames.Run(1);

			explosion.Play();
			Frames.RunSeconds(0.2f);
			Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);
			Frames.RunSeconds(1.8f);
			// The explosion is still active at 2.0 s and inactive by 2.2 s, so it returns itself
			// to the pool at about two seconds.
			Assert.True(explosion.gameObject.activeSelf);
			Frames.RunSeconds(0.2f);
			Assert.False(explosion.gameObject.activeSelf);

			var again = resources.GetFromPool<DestroyEffects, PterosaurExplosion>(DestroyEffects.PterosaurExplosion);
			// A finished explosion is handed out again as the same object and reactivated. A
			// further request while it is in use yields a different instance.
			Assert.Same(explosion, again);
			Assert.True(again.gameObject.activeSelf);
			Assert.NotSame(explosion, resources.GetFromPool<DestroyEffects, PterosaurExplosion>(DestroyEffects.PterosaurExplosion));
		}

		[Fact]
		public void RaceSettlesWithTheFirstAndCancelsTheOthers()
		{
			var first = new Deferred();
			var second = new Deferred<int>();
			var race = 0;
			var lost = 0;
			// This callback is added before the race, to show that the loser drops its earlier
			// subscribers as well.
			second.Done(() => lost++);
			Deferred.Race(first, second).Done(() => race++);

			// The loser drops its callbacks, those added later too, and ignores a later Resolve.
			first.Resolve();
			second.Done(value => lost++);
			second.Resolve(1);
			// Resolving the winner a second time does not fire the race's Done again, so race
			// stays 1.
			first.Resolve();
			Assert.Equal(1, race);
			Assert.Equal(0, lost);

			// A rejection wins too, and a timer's wait that lost never resolves.
			var wait = CompositionRoot.GetTimers().Wait(1).Done(() => lost++);
			var rejected = false;
			Deferred.Race(wait, new Deferred().Reject()).Fail(() => rejected = true);
			Frames.RunSeconds(2);
			Assert.True(rejected);
			Assert.Equal(0, lost);
		}

		[Fact]
		public void AllWaitsForEveryOne()
		{
			var first = new Deferred();
			var second = new Deferred();
			var all = 0;
			Deferred.All(first, second).Done(() => all++);

			first.Resolve();
			// All stays pending while any input is unresolved.
			Assert.Equal(0, all);
			second.Resolve();
			Assert.Equal(1, all);

			var rejected = false;
			// One rejected input rejects All at once, without waiting for the still-pending
			// deferred.
			Deferred.All(new Deferred().Reject(), new Deferred()).Fail(() => rejected = true);
			Assert.True(rejected);
		}

		[Fact]
		public void ThenChainsOnThePromiseItsFunctionReturns()
		{
			var inner = new Deferred();
			var done = false;
			var outer = new Deferred();
			// The promise from Then settles only when the inner deferred does, not when outer
			// resolves.
			outer.Then(() => inner).Done(() => done = true);

			outer.Resolve();
			Assert.False(done);
			inner.Resolve();
			Assert.True(done);

			var failed = false;
			// A rejection skips Then's function and passes straight to Fail.
			new Deferred().Reject().Then(() => inner).Fail(() => failed = true);
			Assert.True(failed);
		}
	}
}
