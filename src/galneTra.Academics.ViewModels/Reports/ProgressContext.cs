/*
 * Tracks the progress of a long report run. The fluent With methods set the title, subtitle, value
 * and optional maximum. Cancel sets a flag and runs a callback. Errors go onto a stack. Because
 * this is a struct, each call returns a copy, and only the error stack is shared between copies.
 */
namespace galneTra.Academics.ViewModels.Reports
{
	using galneTra.Platform.Standard.Models;
	using System;
	using System.Collections.Generic;

	public struct ProgressContext(Action onCanceled)
	{
		private Action _onCanceled = onCanceled;
		private readonly Stack<Error> _errors = new();

		public string Title { readonly get; private set; }
		public string SubTitle { readonly get; private set; }
		public int Value { readonly get; private set; }
		public int? Max { readonly get; private set; }
		public bool IsCanceled { readonly get; private set; }

		public ProgressContext With(string title, string subTitle, int value, int? max)
		{
			Title = title;
			SubTitle = subTitle;
			Value = value;
			Max = max;
			return this;
		}

		/// <summary>
		/// Leaves Max as it was, unlike the four-argument overload.
		/// </summary>
		public ProgressContext With(string title, string subTitle, int value)
		{
			Value = value;
			Title = title;
			SubTitle = subTitle;
			return this;
		}

		public ProgressContext With(string title, string subTitle)
		{
			Title = title;
			SubTitle = subTitle;
			return this;
		}

		public ProgressContext With(int value)
		{
			Value = value;
			return this;
		}

		public ProgressContext WithMax(int? max)
		{
			Max = max;
			return this;
		}

		public ProgressContext Cancel()
		{
			IsCanceled = true;
			// The callback is skipped when none was given.
			_onCanceled?.Invoke();
			return this;
		}

		public ProgressContext OnError(Error error)
		{
			_errors.Push(error);
			return this;
		}

		public ProgressContext OnCanceled(Action onCanceled)
		{
			_onCanceled = onCanceled;
			return this;
		}

		public readonly bool HasError => _errors.Count > 0;
		/// <summary>
		/// Reading this pops the newest error, so a second read returns the one before it, or null
		/// once the stack is empty.
		/// </summary>
		public readonly Error Error => _errors.Count > 0 ? _errors.Pop() : null;
	}
}
