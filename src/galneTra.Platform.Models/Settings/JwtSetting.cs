/*
 * Supplies token-signing settings whose Secret is produced lazily on first read. A value set
 * before that read wins; otherwise the secret is loaded from the credential store under a key
 * built from Lang.AppName. If nothing is stored there, a new random secret is generated and saved.
 * Issuer and LifeSpan are plain stored values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Win32;
using Lazy = System.Lazy<string>;

namespace galneTra.Platform.Models.Settings
{
	[Setting(null, null, typeof(AuthSetting))]
	public record JwtSetting
	{
		/// <summary>
		/// Evaluated at most once. After that, Secret always returns the cached value, even if the
		/// setter later changes _secret.
		/// </summary>
		private readonly Lazy _lazySecret;
		private string _secret;
		private string _issuer;
		private TimeSpan _lifeSpan;

		public JwtSetting()
		{
			_lazySecret = new Lazy(() =>
			{
				if (_secret.IsEmpty())
				{
					_secret = WebCredentials.Get($"{Lang.AppName}.{nameof(JwtSetting)}").Item2;
					if (_secret.IsEmpty())
					{
						// Generates a random string of length 152 and strips its dashes, then
						// stores it under the user name Secret so that later runs load the same
						// value.
						_secret = Randomizer.Generate(length: 152).Replace("-", "");
						WebCredentials.Set($"{Lang.AppName}.{nameof(JwtSetting)}", nameof(Secret), _secret);
					}
					return _secret;
				}
				return _secret;
			});
		}
		public string Secret
		{
			get => _lazySecret.Value;
			set => _secret = value;
		}

		public string Issuer
		{
			get => _issuer;
			set => _issuer = value;
		}

		public TimeSpan LifeSpan
		{
			get => _lifeSpan;
			set => _lifeSpan = value;
		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("JwtSetting");
			stringBuilder.Append(" { ");
			if (PrintMembers(stringBuilder))
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}

		protected virtual bool PrintMembers(StringBuilder builder)
		{
			RuntimeHelpers.EnsureSufficientExecutionStack();
			builder.Append("Secret = ");
			builder.Append("***");
			builder.Append(", Issuer = ");
			builder.Append((object)Issuer);
			builder.Append(", LifeSpan = ");
			builder.Append(((TimeSpan)LifeSpan).ToString());
			return true;
		}

		public override int GetHashCode()
		{
			return (((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<Lazy>.Default.GetHashCode(_lazySecret)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_secret)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_issuer)) * -1521134295 + EqualityComparer<TimeSpan>.Default.GetHashCode(_lifeSpan);
		}

		/// <summary>
		/// The Lazy is compared by reference, so separately constructed settings are never equal,
		/// while a with-copy that shares the Lazy can be.
		/// </summary>
		public virtual bool Equals(JwtSetting? other)
		{
			if ((object)this != other)
			{
				return (object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<Lazy>.Default.Equals(_lazySecret, other._lazySecret) && EqualityComparer<string>.Default.Equals(_secret, other._secret) && EqualityComparer<string>.Default.Equals(_issuer, other._issuer) && EqualityComparer<TimeSpan>.Default.Equals(_lifeSpan, other._lifeSpan);
			}
			return true;
		}

		/// <summary>
		/// Shares the original's Lazy, whose factory reads and writes the original's _secret, so
		/// both instances yield the same secret.
		/// </summary>
		protected JwtSetting(JwtSetting original)
		{
			_lazySecret = original._lazySecret;
			_secret = original._secret;
			_issuer = original._issuer;
			_lifeSpan = original._lifeSpan;
		}
	}
}
