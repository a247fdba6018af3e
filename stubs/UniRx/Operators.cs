// Stand-in for UniRx: the operators the game calls (Select, SelectMany, Where, First, Do*, Catch,
// Finally, Retry, Merge, AsObservable, AddTo to a collection).
using System;
using System.Collections.Generic;

namespace UniRx
{
	public static partial class Observable
	{
		public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
		{
			return Create<TR>(o => source.Subscribe(new AnonymousObserver<T>(x =>
			{
				TR r;
				try { r = selector(x); }
				catch (Exception e) { o.OnError(e); return; }
				o.OnNext(r);
			}, o.OnError, o.OnCompleted)));
		}

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(x =>
			{
				bool pass;
				try { pass = predicate(x); }
				catch (Exception e) { o.OnError(e); return; }
				if (pass) o.OnNext(x);
			}, o.OnError, o.OnCompleted)));
		}

		public static IObservable<T> AsObservable<T>(this IObservable<T> source)
		{
			return Create<T>(o => source.Subscribe(o));
		}

		// ---- SelectMany / Merge ----

		public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
		{
			return MergeAll(source.Select(selector));
		}

		public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other)
		{
			return source.SelectMany(_ => other);
		}

		public static IObservable<TR> SelectMany<T, TC, TR>(this IObservable<T> source, Func<T, IObservable<TC>> collectionSelector, Func<T, TC, TR> resultSelector)
		{
			return source.SelectMany(x => collectionSelector(x).Select(y => resultSelector(x, y)));
		}

		public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources)
		{
			return MergeAll(sources.ToObservable());
		}

		/// <summary>Subscribes to every inner observable; completes when the outer and all inners did.</summary>
		static IObservable<T> MergeAll<T>(IObservable<IObservable<T>> sources)
		{
			return Create<T>(o =>
			{
				var group = new CompositeDisposable();
				bool outerDone = false;
				int active = 0;
				var outer = new SingleAssignmentDisposable();
				group.Add(outer);
				outer.Disposable = sources.Subscribe(new AnonymousObserver<IObservable<T>>(inner =>
				{
					active++;
					var innerSubscription = new SingleAssignmentDisposable();
					group.Add(innerSubscription);
					innerSubscription.Disposable = inner.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, () =>
					{
						active--;
						group.Remove(innerSubscription);
						if (outerDone && active == 0) o.OnCompleted();
					}));
				}, o.OnError, () =>
				{
					outerDone = true;
					if (active == 0) o.OnCompleted();
				}));
				return group;
			});
		}

		// ---- First ----

		/// <summary>The first value, then completion; an empty source ends with an error.</summary>
		public static IObservable<T> First<T>(this IObservable<T> source)
		{
			return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(x =>
			{
				o.OnNext(x);
				o.OnCompleted();
			}, o.OnError, () => o.OnError(new InvalidOperationException("sequence is empty")))));
		}

		// ---- side effects ----

		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
		{
			return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(x =>
			{
				try { onNext(x); }
				catch (Exception e) { o.OnError(e); return; }
				o.OnNext(x);
			}, o.OnError, o.OnCompleted)));
		}

		public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError)
		{
			return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(o.OnNext, e =>
			{
				try { onError(e); }
				finally { o.OnError(e); }
			}, o.OnCompleted)));
		}

		public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
		{
			return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, () =>
			{
				try { onCompleted(); }
				catch (Exception e) { o.OnError(e); return; }
				o.OnCompleted();
			})));
		}

		/// <summary>Runs the action when the subscription is disposed before the source ended.</summary>
		public static IObservable<T> DoOnCancel<T>(this IObservable<T> source, Action onCancel)
		{
			return Create<T>(o =>
			{
				bool ended = false;
				var subscription = source.Subscribe(new AnonymousObserver<T>(o.OnNext,
					e => { ended = true; o.OnError(e); },
					() => { ended = true; o.OnCompleted(); }));
				return Disposable.Create(() =>
				{
					if (!ended) { ended = true; onCancel(); }
					subscription.Dispose();
				});
			});
		}

		/// <summary>Runs the action once, after OnError/OnCompleted or when disposed.</summary>
		public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction)
		{
			return Create<T>(o =>
			{
				bool done = false;
				Action run = () => { if (done) return; done = true; finallyAction(); };
				IDisposable subscription;
				try
				{
					subscription = source.Subscribe(new AnonymousObserver<T>(o.OnNext,
						e => { try { o.OnError(e); } finally { run(); } },
						() => { try { o.OnCompleted(); } finally { run(); } }));
				}
				catch
				{
					run();
					throw;
				}
				return Disposable.Create(() =>
				{
					try { subscription.Dispose(); }
					finally { run(); }
				});
			});
		}

		// ---- errors ----

		public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
			where TException : Exception
		{
			return Create<T>(o =>
			{
				var serial = new SerialDisposable();
				var first = new SingleAssignmentDisposable();
				serial.Disposable = first;
				first.Disposable = source.Subscribe(new AnonymousObserver<T>(o.OnNext, e =>
				{
					var ex = e as TException;
					if (ex == null) { o.OnError(e); return; }
					IObservable<T> next;
					try { next = errorHandler(ex); }
					catch (Exception e2) { o.OnError(e2); return; }
					var second = new SingleAssignmentDisposable();
					serial.Disposable = second;
					second.Disposable = next.Subscribe(o);
				}, o.OnCompleted));
				return serial;
			});
		}

		/// <summary>Resubscribes after every error, without limit; a source failing at once is
		/// retried in a loop, not by recursion.</summary>
		public static IObservable<T> Retry<T>(this IObservable<T> source)
		{
			return RetryOn(source, e => true);
		}

		/// <summary>Retry that first hands each error of type TException to onError; another error
		/// ends the stream.</summary>
		public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source, Action<TException> onError)
			where TException : Exception
		{
			return RetryOn(source, e =>
			{
				var error = e as TException;
				if (error == null) return false;
				onError(error);
				return true;
			});
		}

		static IObservable<T> RetryOn<T>(IObservable<T> source, Func<Exception, bool> retries)
		{
			return Create<T>(o =>
			{
				var serial = new SerialDisposable();
				bool running = false, again = false;
				Action subscribe = null;
				subscribe = () =>
				{
					if (running) { again = true; return; }
					running = true;
					do
					{
						again = false;
						var current = new SingleAssignmentDisposable();
						serial.Disposable = current;
						current.Disposable = source.Subscribe(new AnonymousObserver<T>(o.OnNext, e =>
						{
							if (!retries(e)) o.OnError(e);
							else if (!serial.IsDisposed) subscribe();
						}, o.OnCompleted));
					} while (again && !serial.IsDisposed);
					running = false;
				};
				subscribe();
				return serial;
			});
		}
	}

	public static partial class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
		{
			if (disposable == null) throw new ArgumentNullException("disposable");
			if (container == null) throw new ArgumentNullException("container");
			container.Add(disposable);
			return disposable;
		}
	}
}
