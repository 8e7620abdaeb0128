/*
 * Totals Money and MoneyModel values from queries and sequences, and converts between the two
 * types. Every Sum variant starts from null and skips null and zero entries. It takes the first
 * nonzero amount as the running total and adds later ones with the type's + operator, so a
 * sequence of only nulls or zeros yields Zero. The async variant streams the EF Core query to the
 * client through AsAsyncEnumerable and adds the amounts in memory.
 */
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models.Currencies;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.ViewModels;

public static partial class Extensions
{
	public static async Task<Money> SumAsync<TSource>(this IQueryable<TSource> source, Expression<Func<TSource, Money>> selector, CancellationToken cancellationToken)
	{
		Money totalMoney = null;
		await foreach(var item in source.AsAsyncEnumerable().WithCancellation(cancellationToken))
		{
			// Compile turns the selector expression into a delegate inside the loop, so it runs
			// once for each streamed row.
			var money = selector.Compile().Invoke(item);

			if(money != null && money != Money.Zero)
			{
				// Starting from the first amount rather than from Zero means the + operator is
				// only ever applied between two real amounts.
				if(totalMoney == null)
					totalMoney = money;
				else
					totalMoney += money;
			}
		}

		return totalMoney ?? Money.Zero;
	}

	public static Money Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, Money> selector)
	{
		Money totalMoney = null;
		foreach(var item in source)
		{
			var money = selector(item);

			if(money != null && money != Money.Zero)
			{
				if(totalMoney == null)
					totalMoney = money;
				else
					totalMoney += money;
			}
		}

		return totalMoney ?? Money.Zero;
	}

	public static Money Sum(this IEnumerable<Money> monies)
	{
		Money totalMoney = null;
		foreach(var money in monies)
		{
			if(money != null && money != Money.Zero)
			{
				if(totalMoney == null)
					totalMoney = money;
				else
					totalMoney += money;
			}
		}

		return totalMoney ?? Money.Zero;
	}

	public static MoneyModel Sum(this IEnumerable<MoneyModel> monies)
	{
		MoneyModel totalMoney = null;
		foreach(var money in monies)
		{
			if(money != null && money != MoneyModel.Zero)
			{
				if(totalMoney == null)
					totalMoney = money;
				else
					totalMoney += money;
			}
		}

		return totalMoney ?? MoneyModel.Zero;
	}

	public static MoneyModel Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, MoneyModel> selector)
	{
		MoneyModel totalMoney = null;
		foreach(var item in source)
		{
			var money = selector(item);

			if(money != null && money != MoneyModel.Zero)
			{
				if(totalMoney == null)
					totalMoney = money;
				else
					totalMoney += money;
			}
		}

		return totalMoney ?? MoneyModel.Zero;
	}

	/// <returns>Returns money.ToString(), if money is null, this method will return null</returns>
	public static string FormattedValue(this Money money)
	{
		if(money == null) return null;
		return money.ToString();
	}

	/// <summary>
	/// Copies Value, Currency and Country field by field; a null money throws a
	/// NullReferenceException here, unlike FormattedValue.
	/// </summary>
	public static MoneyModel ToModel(this Money money)
	{
		return new MoneyModel {
			Value    = money.Value,
			Currency = money.Currency,
			Country  = money.Country
		};
	}

	public static Money ToMoney(this MoneyModel money)
	{
		return new Money {
			Value    = money.Value,
			Currency = money.Currency,
			Country  = money.Country
		};
	}
}
