/*
 * Closes an open generic type over one type argument and resolves the result as required, so
 * typeof(IList<>) with typeof(int) asks for IList<int>.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace galneTra.Platform.Standard.Constructs
{
    [Obsolete]
    public class GenericResolver(IServiceProvider serviceProvider)
    {
        public object Get(Type service, Type argumentType)
        {
            var type = service.MakeGenericType(argumentType);
            return serviceProvider.GetRequiredService(type);
        }
    }
}
