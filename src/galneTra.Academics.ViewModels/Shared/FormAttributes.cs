/*
 * Form metadata the view models carry for the forms that show them: the view a model belongs to
 * (ViewType), a field's label (Name), its layout and input (Field, or both at once with Unified), its
 * length limit (MaximumLength) and whether it may stay empty (Nullable).
 */
namespace galneTra.Academics.ViewModels;

/// <summary>The kinds of value a unified field holds.</summary>
public enum DataType { Number, Double, Color, MultilineText }

/// <summary>The input controls a field can use.</summary>
public enum InputTypes { Longlist }

/// <summary>The view (area, title and icon) a model is shown in.</summary>
[AttributeUsage(AttributeTargets.Class)]
public class ViewTypeAttribute(string area) : Attribute
{
	public string Area { get; } = area;
	public string Title { get; set; }
	public string Icon { get; set; }
}

/// <summary>The label of a field.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class NameAttribute(string name) : Attribute
{
	public string Name { get; } = name;
}

/// <summary>The layout and input of a field.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class FieldAttribute : Attribute
{
	public Type ContentType { get; set; }
	public int ColSpan { get; set; }
	public int Sort { get; set; }
	public string Searches { get; set; }
	public bool Visible { get; set; } = true;
	public bool ShowName { get; set; } = true;
	public string Lookup { get; set; }
	public InputTypes InputType { get; set; }
	public string ListOptions { get; set; }
}

/// <summary>A field's label, category and layout in one attribute.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class UnifiedAttribute(string name) : Attribute
{
	public string Name { get; } = name;
	public string Category { get; set; }
	public int ColSpan { get; set; }
	public int Sort { get; set; }
	public string Searches { get; set; }
	public DataType DataType { get; set; }
	public string DefaultValue { get; set; }
}

/// <summary>The most characters a field takes.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class MaximumLengthAttribute(int length) : Attribute
{
	public int Length { get; } = length;
}

/// <summary>The field may be left empty.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class NullableAttribute : Attribute;
