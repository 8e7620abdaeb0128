/*
 * Registers the AutoMapper mappings between each back-office entity, its view model and its create
 * and update form types, all inside the constructor. Only the mapping from LocalServer to its
 * model has custom logic. That mapping skips PricingId and Operation during member mapping. It
 * then fills both from the one license stock on the server that is declared, running now, and paid
 * by an unrefunded order.
 */
using AutoMapper;

using galneTra.Cms.Models.Shared;
using galneTra.Cms.Models.Sms;
using galneTra.Cms.ViewModels.Inventories;
using galneTra.Cms.ViewModels.Inventories.Forms;
using galneTra.Cms.ViewModels.LocalServers;
using galneTra.Cms.ViewModels.LocalServers.Forms;
using galneTra.Cms.ViewModels.Orders;
using galneTra.Cms.ViewModels.Orders.Forms;
using galneTra.Cms.ViewModels.Products;
using galneTra.Cms.ViewModels.Products.Forms;
using galneTra.Cms.ViewModels.Resellers;
using galneTra.Cms.ViewModels.Resellers.Forms;
using galneTra.Cms.ViewModels.Sms;
using galneTra.Cms.ViewModels.Sms.Forms;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Platform.ViewModels.Shared.Prioperties;

namespace galneTra.Cms.Models
{
    public class CmsModelMapper : ModelMap
    {
        public CmsModelMapper()
        {
            // Shared
            Map<Order, OrderModel, CreateOrderForm, UpdateOrderForm>();
            Map<Inventory, InventoryModel, CreateInventoryForm, UpdateInventoryForm>();
            Map<OrderItem, OrderItemModel, CreateOrderItemForm, UpdateOrderItemForm>();
            Map<Product, ProductModel, CreateProductForm, UpdateProductForm>();
            Map<Reseller, ResellerModel, CreateResellerForm, UpdateResellerForm>();
            // The three-type call covers LocalServer's form mappings. The chained call configures
            // only the entity-to-model mapping, so the rules below never touch the form mappings.
            Map<LocalServer, CreateLocalServerForm, UpdateLocalServerForm>().Map<LocalServer, LocalServerModel>(map =>
            {
                map.ForMember(e => e.PricingId, e => e.Ignore());
                map.ForMember(e => e.Operation, e => e.Ignore());
                map.AfterMap((item, model) =>
                {
                    // The filter runs on the Stocks graph already in memory. A stock whose
                    // Operation, OrderItem, Order or Payment is not loaded fails the checks and is
                    // skipped. A null StartOn or EndsOn counts as open-ended. The ascending sort
                    // puts a null EndsOn first, so an open-ended stock wins. Otherwise the stock
                    // ending soonest wins: stocks ending in 10 and 30 days give the 10-day one.
                    var utcNow = DateTimeOffset.UtcNow;
                    var stock = item.Stocks
                        .Where(s =>
                            s.Operation?.State == ActionState.Declared &&
                            (s.Operation?.StartOn == null || s.Operation?.StartOn! < utcNow) &&
                            (s.Operation?.EndsOn == null || s.Operation?.EndsOn! > utcNow) &&
                            (s.OrderItem?.Order?.Operation?.PaymentId != null &&
                             s.OrderItem?.Order?.Operation?.Payment?.RefundedOn == null)
                        )
                        .OrderBy(s => s.Operation?.EndsOn)
                        .FirstOrDefault();
                    
                    // The OperationModel is rebuilt from the chosen stock, also on an existing
                    // destination. With no matching stock, it is still created with null dates,
                    // and PricingId ends up null.
                    model.Operation = new OperationModel
                    {
                        StartOn = stock?.Operation?.StartOn,
                        EndsOn = stock?.Operation?.EndsOn
                    };
                    model.PricingId = stock?.OrderItem?.PricingId;
                });
            });
            
            // SMS
            Map<SmsServiceProvider, SmsServiceProviderModel, CreateSmsServiceProviderForm, UpdateSmsServiceProviderForm>();
        }
    }
}
