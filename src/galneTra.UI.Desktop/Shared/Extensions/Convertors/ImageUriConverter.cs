/*
 * Picks an image for a bound model: a stored photo, logo, face or icon id is loaded through the
 * FileClient URI, otherwise a generated avatar of initials, otherwise a default asset chosen by
 * Kind. In a multi-binding, values[0] is an optional Id and values[1] is the model, and the model
 * types are tested in a fixed order where the first match wins. The single-value Convert passes
 * its value as values[0] with no model, so it can only load an id or give the default. A failed
 * download or decode clears the failing id on the model.
 */
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using FontStyle = System.Drawing.FontStyle;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Shared;
using galneTra.Academics.WPF.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;
using galneTra.Platform.ViewModels.Shared.Files;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.WPF;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

public class ImageUriConverter : MarkupExtension, IMultiValueConverter, IValueConverter
{
	/// <summary>
	/// A new BitmapImage is built on every read. For a SchoolModel Kind it uses the main icon, and
	/// for any other Kind it uses an asset whose file name comes from Kind.Kind().
	/// </summary>
	private BitmapImage DefaultImage
	{
		get
		{
			if (!(Kind.Name == "SchoolModel"))
			{
				return new BitmapImage(new Uri($"pack://application:,,,/galneTra.UI.Desktop;component/Assets/Defaults/{Kind.Kind()}.png"));
			}
			return new BitmapImage(new Uri("pack://application:,,,/galneTra.UI.Desktop;component/Assets/Icons/mainicon.png"));
		}
	}

	/// <summary>
	/// This can be set from XAML to pick which default asset DefaultImage falls back to.
	/// </summary>
	public Type Kind { get; set; } = typeof(AccountModel);

	/// <summary>
	/// Returning the instance lets the converter be written inline in XAML as a markup extension
	/// without a separate resource.
	/// </summary>
	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}

	/// <summary>
	/// A non-empty id always wins and is loaded asynchronously from its URI. Without one, any
	/// letter gives a drawn avatar, and with no letters the result is DefaultImage. Any exception
	/// while setting up either image also ends in DefaultImage. modelValue may be null, and then
	/// the failure handler matches nothing.
	/// </summary>
	private BitmapImage LoadImage(object modelValue, Id? id, char? firstLetter = null, char? secondLetter = null)
	{
		try
		{
			if (id.HasValue && !id.GetValueOrDefault().IsEmpty)
			{
				BitmapImage imageSource = new BitmapImage();
				imageSource.BeginInit();
				imageSource.CacheOption = BitmapCacheOption.Default;
				imageSource.CreateOptions = BitmapCreateOptions.None;
				imageSource.UriSource = App.GetOrDefault<FileClient>().Uri(id);
				// When the download or decode fails, the id on the source model is cleared. That lets a
				// later re-evaluation of the binding skip the broken id and fall back to initials
				// or the default. The checks run in a fixed order, so only the first interface the
				// model matches gets its id cleared.
				EventHandler<System.Windows.Media.ExceptionEventArgs> clearFailedId = delegate
				{
					if (!(modelValue is IHavePhoto havePhoto))
					{
						if (!(modelValue is IHaveOptionalPhoto haveOptionalPhoto))
						{
							if (!(modelValue is IHaveLogo haveLogo))
							{
								if (!(modelValue is IHaveAccountModel haveAccountModel))
								{
									if (!(modelValue is SearchModel searchModel))
									{
										if (modelValue is IHaveBiometric haveBiometric)
										{
											haveBiometric.Biometric.FaceId = null;
										}
									}
									else
									{
										searchModel.IconId = null;
									}
								}
								else
								{
									haveAccountModel.Account.Biometric.FaceId = null;
								}
							}
							else
							{
								haveLogo.LogoId = null;
							}
						}
						else
						{
							haveOptionalPhoto.PhotoId = null;
						}
					}
					else
					{
						havePhoto.PhotoId = default;
					}
				};
				imageSource.DownloadFailed += clearFailedId;
				imageSource.DecodeFailed += clearFailedId;
				imageSource.EndInit();
				return imageSource;
			}
			if (firstLetter.HasValue || secondLetter.HasValue)
			{
				return DrawInitials(firstLetter, secondLetter);
			}
		}
		catch
		{
		}
		return DefaultImage;
	}

	/// <summary>
	/// Splits only on spaces and keeps the original case. For example, "  Ada  Lovelace " gives
	/// ('A','L'), "Ada" gives ('A','d'), "A" gives ('A', null), and null or blank gives (null,
	/// null), which sends LoadImage to the default.
	/// </summary>
	private static (char? First, char? Second) NameInitials(string name)
	{
		string[] words = (name ?? string.Empty).Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return (First: null, Second: null);
		}
		if (words.Length == 1)
		{
			char first = words[0][0];
			char? second;
			if (words[0].Length <= 1)
			{
				second = null;
			}
			else
			{
				second = words[0][1];
			}
			return (First: first, Second: second);
		}
		return (First: words[0][0], Second: words[1][0]);
	}

	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		try
		{
			// A values[0] that is not an Id becomes null.
			Id? id = values[0] as Id?;
			object modelValue = ((values.Length > 1) ? values[1] : null);
			if (modelValue == null)
			{
				if (id.HasValue && !id.GetValueOrDefault().IsEmpty)
				{
					return LoadImage(modelValue, id);
				}
				return DefaultImage;
			}
			if (modelValue is IHavePhoto havePhoto && !havePhoto.PhotoId.IsEmpty)
			{
				return LoadImage(modelValue, havePhoto.PhotoId);
			}
			if (modelValue is IHaveOptionalPhoto haveOptionalPhoto && galneTra.Platform.Standard.Extensions.EmptyExtensions.NotEmpty(haveOptionalPhoto.PhotoId))
			{
				return LoadImage(modelValue, haveOptionalPhoto.PhotoId);
			}
			if (modelValue is IHaveLogo haveLogo && galneTra.Platform.Standard.Extensions.EmptyExtensions.NotEmpty(haveLogo.LogoId))
			{
				return LoadImage(modelValue, haveLogo.LogoId);
			}
			// The face id is tried first. Otherwise the first characters of the first and last
			// names are passed, and a missing name passes a null letter.
			if (modelValue is IHaveAccountModel haveAccountModel)
			{
				if (haveAccountModel.Account.Biometric?.FaceId.NotEmpty() == true)
				{
					return LoadImage(modelValue, haveAccountModel.Account.Biometric?.FaceId);
				}
				if (haveAccountModel.Account?.FirstName != null || haveAccountModel.Account?.LastName != null)
				{
					return LoadImage(modelValue, haveAccountModel.Account?.Biometric?.FaceId, haveAccountModel.Account?.FirstName?.FirstOrDefault(), haveAccountModel.Account?.LastName?.FirstOrDefault());
				}
			}
			if (modelValue is AccountCreateForm accountCreateForm)
			{
				// With no Biometric, the result is null rather than the default, so the target
				// shows no image.
				if (accountCreateForm.Biometric == null)
				{
					return null;
				}
				if (accountCreateForm.Biometric?.FaceId.NotEmpty() == true)
				{
					return LoadImage(modelValue, accountCreateForm.Biometric?.FaceId);
				}
				if (accountCreateForm.FirstName != null || accountCreateForm.LastName != null)
				{
					return LoadImage(modelValue, accountCreateForm.Biometric?.FaceId, accountCreateForm.FirstName?.FirstOrDefault(), accountCreateForm.LastName?.FirstOrDefault());
				}
			}
			// Only applies when a name is present. Otherwise the model falls through to the later
			// checks and then the default.
			if (modelValue is AccountUpdateForm accountUpdateForm && (accountUpdateForm.FirstName != null || accountUpdateForm.LastName != null))
			{
				return LoadImage(modelValue, accountUpdateForm.Biometric?.FaceId, accountUpdateForm.FirstName?.FirstOrDefault(), accountUpdateForm.LastName?.FirstOrDefault());
			}
			if (modelValue is SearchModel searchModel)
			{
				Id? iconId = searchModel.IconId;
				if (!iconId.HasValue || iconId.GetValueOrDefault().IsEmpty)
				{
					(char? First, char? Second) titleInitials = NameInitials(searchModel.Title);
					// A search entry without an icon shows initials from its title.
					return LoadImage(modelValue, null, titleInitials.First, titleInitials.Second);
				}
				return LoadImage(modelValue, searchModel.IconId);
			}
			if (modelValue is IHaveFullName haveFullName)
			{
				(char? First, char? Second) nameInitials = NameInitials(haveFullName.FullName);
				// The id bound in values[0] is passed here, so a bound non-empty id shows that
				// image instead of the name initials.
				return LoadImage(modelValue, id, nameInitials.First, nameInitials.Second);
			}
			if (modelValue is FileEntryModel fileEntryModel)
			{
				// Only file types that FileHelper reports as displayable are loaded, using the
				// entry's own Id as the file id. Other file types get the default.
				if (FileHelper.CanDisplay(fileEntryModel.Type))
				{
					return LoadImage(modelValue, fileEntryModel.Id);
				}
				return DefaultImage;
			}
			// A SchoolModel or SchoolCreateForm without a logo falls through to the later checks.
			// A SchoolUpdateForm without a logo returns the default straight away.
			if (modelValue is SchoolModel schoolModel && schoolModel.Organization.LogoId.NotEmpty())
			{
				return LoadImage(modelValue, schoolModel.Organization.LogoId);
			}
			if (modelValue is SchoolCreateForm schoolCreateForm && schoolCreateForm.Organization.LogoId.NotEmpty())
			{
				return LoadImage(modelValue, schoolCreateForm.Organization.LogoId);
			}
			if (modelValue is SchoolUpdateForm schoolUpdateForm)
			{
				if (schoolUpdateForm.Organization.LogoId.NotEmpty())
				{
					return LoadImage(modelValue, schoolUpdateForm.Organization.LogoId);
				}
				return DefaultImage;
			}
			// A logo comes first, then initials of the organization name. With neither, the
			// default is used.
			if (modelValue is OrganizationSpace organizationSpace)
			{
				if (galneTra.Platform.Standard.Extensions.EmptyExtensions.NotEmpty(organizationSpace.LogoId))
				{
					return LoadImage(modelValue, organizationSpace.LogoId);
				}
				if (galneTra.Platform.Standard.Extensions.EmptyExtensions.NotEmpty(organizationSpace.Name))
				{
					(char? First, char? Second) organizationInitials = NameInitials(organizationSpace.Name);
					return LoadImage(modelValue, null, organizationInitials.First, organizationInitials.Second);
				}
			}
			return DefaultImage;
		}
		catch
		{
			// Any exception while inspecting the model ends in the default image rather than
			// reaching the binding engine.
			return DefaultImage;
		}
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		// The converter is one-way, so binding back always throws.
		throw new NotSupportedException();
	}

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Wrapping the value as values[0] leaves the model null, so only a non-empty Id gives a
		// loaded image.
		return Convert([value], targetType, parameter, culture);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// These are hex RGB values without the '#' prefix, used as avatar backgrounds. The index is
	/// taken modulo the array length, so entries can be added or removed without other changes.
	/// </summary>
	private static readonly string[] _backgroundColours =
	[
		"2C3E50", "34495E", "273746", "212F3C", "1C2833",
		"2E4053", "2F3640", "353B48", "1B263B", "2B2D42",
		"192A56", "154360", "1A5276", "0D47A1", "1565C0",
		"1B4F72", "1F618D", "2980B9", "0277BD", "00838F",
		"016A70", "0E6251", "00695C", "0F766E", "16A085",
		"145A32", "196F3D", "27AE60", "1B5E20", "4A235A",
		"512DA8", "5E35B1", "7D3C98", "8E44AD", "641E16",
		"7B241C", "922B21", "A93226", "C0392B", "6E2C00",
		"7E5109", "7D6608", "D35400", "4D5656", "515A5A",
		"5D6D7E", "3D2C8D", "2C3A47"
	];

	/// <summary>
	/// Renders a 192-pixel square PNG of the initials in white-smoke bold text, centred on a
	/// background picked from the palette.
	/// </summary>
	private static BitmapImage DrawInitials(char? firstLetter, char? secondLetter)
	{
		BitmapImage bitmapImage = new BitmapImage();
		bitmapImage.BeginInit();
		bitmapImage.CacheOption = BitmapCacheOption.Default;
		bitmapImage.CreateOptions = BitmapCreateOptions.None;
		// Letters are uppercased before hashing, so "ab" and "AB" get the same colour. A null
		// letter adds nothing to the string.
		string initials = $"{firstLetter}{secondLetter}".ToUpperInvariant();
		byte[] bytes = Encoding.UTF8.GetBytes(initials);
		byte[] hash = SHA256.HashData(bytes);
		// The first four hash bytes become an Int32, and masking the sign bit keeps it
		// non-negative without the int.MinValue overflow that Math.Abs would hit. For example, -5
		// masks to 2147483643, and 2147483643 % 48 is 27. The same initials therefore always get
		// the same colour.
		int colourIndex = (BitConverter.ToInt32(hash, 0) & 0x7FFFFFFF) % _backgroundColours.Length;
		string colour = _backgroundColours[colourIndex];
		using Bitmap bitmap = new Bitmap(192, 192);
		using StringFormat stringFormat = new StringFormat
		{
			Alignment = StringAlignment.Center,
			LineAlignment = StringAlignment.Center
		};
		using Font font = new Font("Arial", 60f, FontStyle.Bold, GraphicsUnit.Pixel);
		using Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		// The palette entry gets the '#' prefix that ColorConverter expects.
		graphics.Clear((System.Drawing.Color)new System.Drawing.ColorConverter().ConvertFromString("#" + colour));
		graphics.SmoothingMode = SmoothingMode.AntiAlias;
		graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
		using SolidBrush brush = new SolidBrush(System.Drawing.Color.WhiteSmoke);
		graphics.DrawString(initials, font, brush, new RectangleF(0f, 0f, 192f, 192f), stringFormat);
		graphics.Flush();
		MemoryStream memoryStream = new MemoryStream();
		bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
		// The stream is rewound so EndInit reads the PNG from its start. The BitmapImage is built
		// from these encoded bytes, not from the GDI+ bitmap, which the using declarations dispose
		// on return.
		memoryStream.Seek(0L, SeekOrigin.Begin);
		bitmapImage.StreamSource = memoryStream;
		bitmapImage.EndInit();
		return bitmapImage;
	}
}
