/*
 * Keeps a list of subscriptions, each holding a callback, a thread choice, the
 * SynchronizationContext current when it subscribed, an optional filter and a token. Publish
 * copies the list under its lock and runs the callbacks outside the lock. A callback may therefore
 * subscribe or unsubscribe without changing the pass in progress. Every member locks the same
 * list, so subscribing and publishing may happen on different threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Devart.Shell
{
	/// <summary>
	/// An event of the shell's event aggregator: Publish hands the payload to every subscriber, on the publisher's thread unless a subscriber asked otherwise.
	/// </summary>
	public class CompositePresentationEvent<TPayload>
	{
		private sealed class Subscription
		{
			public Action<TPayload> Action;
			public ThreadOption Option;
			public SynchronizationContext Context;
			public Predicate<TPayload> Filter;
			public SubscriptionToken Token;
		}

		private readonly List<Subscription> subscriptions = new List<Subscription>();

		public SubscriptionToken Subscribe (Action<TPayload> action)
		{
			return Subscribe(action, ThreadOption.PublisherThread, false);
		}

		public SubscriptionToken Subscribe (Action<TPayload> action, ThreadOption threadOption)
		{
			return Subscribe(action, threadOption, false);
		}

		public SubscriptionToken Subscribe (Action<TPayload> action, bool keepSubscriberReferenceAlive)
		{
			return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
		}

		/// <summary>
		/// The token returned ends this subscription alone through Unsubscribe(SubscriptionToken).
		/// </summary>
		public SubscriptionToken Subscribe (Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
		{
			SubscriptionToken token = new SubscriptionToken();
			lock (subscriptions)
			{
				// Captures the subscriber's current context; on a thread with none it stays null,
				// and a UIThread callback then runs on the publisher's thread.
				subscriptions.Add(new Subscription { Action = action, Option = threadOption, Context = SynchronizationContext.Current, Token = token });
			}
			return token;
		}

		public void Unsubscribe (Action<TPayload> action)
		{
			lock (subscriptions)
			{
				// Removes every subscription whose callback equals the delegate, so an action
				// subscribed twice is removed both times, filtered subscriptions included.
				subscriptions.RemoveAll(s => s.Action == action);
			}
		}

		public bool Contains (Action<TPayload> action)
		{
			lock (subscriptions)
			{
				return subscriptions.Exists(s => s.Action == action);
			}
		}

		public virtual void Publish (TPayload payload)
		{
			Subscription[] current;
			lock (subscriptions)
			{
				current = subscriptions.ToArray();
			}
			foreach (Subscription subscription in current)
			{
				if (subscription.Filter != null && !subscription.Filter(payload))
					continue;
				Action<TPayload> action = subscription.Action;
				switch (subscription.Option)
				{
					// Send blocks the publisher until the callback finishes on the captured
					// context; when the publisher is already on that context, the default branch
					// calls the callback directly.
					case ThreadOption.UIThread when subscription.Context != null && subscription.Context != SynchronizationContext.Current:
						subscription.Context.Send(_ => action(payload), null);
						break;
					case ThreadOption.BackgroundThread:
						// The callback runs later on a pool thread, so Publish returns without
						// waiting for it.
						ThreadPool.QueueUserWorkItem(_ => action(payload));
						break;
					default:
						action(payload);
						break;
				}
			}
		}

		/// <summary>
		/// Subscribes for the payloads the filter passes; the token returned ends this subscription alone.
		/// </summary>
		public SubscriptionToken Subscribe (Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
		{
			SubscriptionToken token = new SubscriptionToken();
			lock (subscriptions)
			{
				subscriptions.Add(new Subscription { Action = action, Option = threadOption, Context = SynchronizationContext.Current, Filter = filter, Token = token });
			}
			return token;
		}

		public void Unsubscribe (SubscriptionToken token)
		{
			if (token == null)
				return;
			lock (subscriptions)
			{
				subscriptions.RemoveAll(s => s.Token == token);
			}
		}
	}
}
