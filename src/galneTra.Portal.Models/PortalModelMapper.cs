/*
 * Maps portal entities to their screen models and forms, and works out which licence a server
 * currently holds. The constructor registers every pairing once. LocalServer gets special
 * handling: three model members are skipped by convention mapping and filled afterwards from the
 * server's Stocks, after the rest of the mapping. The pick runs in memory over whatever Stocks,
 * operations, order items, payments and pricings are reachable from the entity.
 */
using System;
using System.Linq;
using AutoMapper;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Platform.ViewModels.Shared.Operations.Forms;
using galneTra.Portal.Models.Shared;
using galneTra.Portal.ViewModels.Inventories;
using galneTra.Portal.ViewModels.Inventories.Forms;
using galneTra.Portal.ViewModels.LocalServers;
using galneTra.Portal.ViewModels.LocalServers.Forms;
using galneTra.Portal.ViewModels.Orders;
using galneTra.Portal.ViewModels.Orders.Forms;
using galneTra.Portal.ViewModels.Products;
using galneTra.Portal.ViewModels.Products.Forms;
using galneTra.Portal.ViewModels.Resellers;
using galneTra.Portal.ViewModels.Resellers.Forms;

namespace galneTra.Portal.Models;

public class PortalModelMapper : ModelMap
{
	public PortalModelMapper()
	{
		// Each call pairs an entity with its read model and its create and update forms, judging
		// by the generic arguments.
		Map<Order, OrderModel, OrderCreateForm, OrderUpdateForm>();
		Map<Inventory, InventoryModel, InventoryCreateForm, InventoryUpdateForm>();
		Map<OrderItem, OrderItemModel, OrderItemCreateForm, OrderItemUpdateForm>();
		Map<Product, ProductModel, ProductCreateForm, ProductUpdateForm>();
		Map<Reseller, ResellerModel, ResellerCreateForm, ResellerUpdateForm>();
		Map<LocalServer, LocalServerCreateForm, LocalServerUpdateForm>().Map<LocalServer, LocalServerModel>(map =>
		{
			// These members are ignored so convention mapping leaves them alone; the AfterMap
			// below is their only source.
			map.ForMember(e => e.PricingId, e => e.Ignore());
			map.ForMember(e => e.PricingName, e => e.Ignore());
			map.ForMember(e => e.Operation, e => e.Ignore());

			map.AfterMap((item, model) =>
			{
				var utcNow = DateTimeOffset.UtcNow;
				// Keeps stocks whose operation is completed and active now, and whose order was
				// paid and not refunded.
				var stock = item.Stocks
					.Where(s =>
					{
						// A null StartOn means already started and a null EndsOn means open-ended,
						// so both pass the date checks. Missing navigations make the
						// null-conditional checks fail, so such a stock is dropped.
						if (s.Operation?.State == ActionState.Completed
							&& (s.Operation?.StartOn == null || s.Operation.StartOn < utcNow)
							&& (s.Operation?.EndsOn == null || s.Operation.EndsOn > utcNow)
							&& s.OrderItem?.Order?.Operation?.PaymentId != null
							&& s.OrderItem?.Order?.Operation?.Payment?.RefundedOn == null)
							return true;

						// The highest pricing ListingOrder wins, and stocks without a pricing sort
						// last. Ties go to the earliest EndsOn; a licence ending in 10 days beats
						// one ending in 30, but a null EndsOn sorts before both.
						return false;
					})
					.OrderByDescending(e => e.OrderItem?.Pricing?.ListingOrder)
					.ThenBy(s => s.Operation?.EndsOn)
					.FirstOrDefault();

				// Because Operation is ignored, it is rebuilt here from the chosen stock, also
				// when mapping onto an existing model. With no matching stock, dates are null
				// and each enum falls back to its zero value.
				model.Operation = new OperationModel
				{
					StartOn = stock?.Operation?.StartOn?.LocalDateTime,
					EndsOn = stock?.Operation?.EndsOn?.LocalDateTime,
					Entity = stock?.Operation?.Entity,
					Action = (Platform.Standard.Models.Processing.EntityAction?)stock?.Operation?.Action ?? 0,
					State = (Platform.Standard.Models.Processing.ActionState?)stock?.Operation?.State ?? 0,
				};

				// Both stay null when no stock qualified.
				model.PricingId = stock?.OrderItem?.PricingId;
				model.PricingName = stock?.OrderItem?.Pricing?.Name;
			});
		});
	}
}
