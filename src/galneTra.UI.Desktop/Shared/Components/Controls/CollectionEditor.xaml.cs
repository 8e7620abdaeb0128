/*
 * Editor for a list of name and text attribute rows that keeps a blank row at the end for new
 * input. Values accepts any IEnumerable, but assigning it pads only an ObservableCollection of
 * EntityAttributeModel or EntityAttributeUpdateForm with a trailing blank row. The delete and
 * lost-focus handlers cast Values to IList and change it in place, which the bound view can follow
 * because these collections raise change notifications. Exceptions in those handlers are logged
 * rather than rethrown.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.ViewModels.Shared.EntityAttributes;
using galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class CollectionEditor : UserControl
{
	public static readonly DependencyProperty ValuesProperty =
		DependencyProperty.Register(nameof(Values), typeof(IEnumerable), typeof(CollectionEditor),
			new PropertyMetadata(null,
				(o, args) =>
				{
					if (o is not CollectionEditor) return;

					if (args.NewValue is ObservableCollection<EntityAttributeModel> values)
					{
						var last = values.LastOrDefault();

						// A blank row is appended when the collection is empty or its last row has
						// a name or text. A collection whose last row is already blank is left
						// alone, so assigning the same collection twice does not stack blank rows.
						if (last is null || !string.IsNullOrWhiteSpace(last.Name) || !string.IsNullOrWhiteSpace(last.TextValue))
						{
							values.Add(new());
						}
					}
					else if (args.NewValue is ObservableCollection<EntityAttributeUpdateForm> forms)
					{
						var last = forms.LastOrDefault();

						if (last is null || !string.IsNullOrWhiteSpace(last.Name) || !string.IsNullOrWhiteSpace(last.TextValue))
						{
							forms.Add(new());
						}
					}
				}));

	public IEnumerable Values
	{
		get => (IEnumerable)GetValue(ValuesProperty);
		set => SetValue(ValuesProperty, value);
	}

	public CollectionEditor()
	{
		InitializeComponent();
		_view.DataContext = this;
	}

	private void DeleteItem_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// The clicked button's DataContext is the row it belongs to, so its type picks the
			// branch and the row to remove.
			if (((FrameworkElement)sender)?.DataContext is EntityAttributeModel value)
			{
				((IList)Values).Remove(value);

				// Deleting the only row would leave nothing to type into, so a fresh empty row
				// takes its place.
				if (((IList)Values).Count == 0)
				{
					((IList)Values).Add(new EntityAttributeModel());
				}
			}
			else if (((FrameworkElement)sender)?.DataContext is EntityAttributeUpdateForm form)
			{
				((IList)Values).Remove(form);

				if (((IList)Values).Count == 0)
				{
					((IList)Values).Add(new EntityAttributeUpdateForm());
				}
			}
		}
		catch (Exception err)
		{
			WpfLogger.Log(err);
		}
	}

	private void ValueTextBox_LostFocus(object sender, RoutedEventArgs e)
	{
		try
		{
			if (((FrameworkElement)(sender as TextBox))?.DataContext is EntityAttributeModel value)
			{
				// Only the last row grows the list: once it has a name or text and its box loses
				// focus, a new blank row is appended. Editing an earlier row adds nothing.
				if (value == Values.Cast<EntityAttributeModel>().LastOrDefault() && (!string.IsNullOrWhiteSpace(value.Name) || !string.IsNullOrWhiteSpace(value.TextValue)))
				{
					((IList)Values).Add(new EntityAttributeModel());
				}
			}
			else if (((FrameworkElement)(sender as TextBox))?.DataContext is EntityAttributeUpdateForm form)
			{
				if (form == Values.Cast<EntityAttributeUpdateForm>().LastOrDefault())
				{
					if (!string.IsNullOrWhiteSpace(form.Name) || !string.IsNullOrWhiteSpace(form.TextValue))
					{
						((IList)Values).Add(new EntityAttributeUpdateForm());
					}
				}
			}
		}
		catch (Exception err)
		{
			WpfLogger.Log(err);
		}
	}
}
