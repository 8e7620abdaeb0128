/*
 * Supplies a settings object of a given class, taken from the service container when one is
 * registered there and otherwise built from configuration.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;


namespace galneTra.Platform.Configs
{
    class SettingOf<TSetting>(IServiceProvider serviceProvider) : ISetting<TSetting> where TSetting : class
    {
        private readonly Func<TSetting> _lazySettings = () =>
        {
            return serviceProvider.GetService<TSetting>() ??
                serviceProvider.GetService<IConfiguration>()!.GetSetting<TSetting>();
        };
        /// <summary>
        /// Each read reruns the delegate, so no instance is cached here.
        /// </summary>
        public TSetting Value => _lazySettings.Invoke();
    }//class	
}//namespace
