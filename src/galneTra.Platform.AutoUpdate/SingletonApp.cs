/*
 * Stores an injected logger and exposes a method that takes two callbacks and returns without
 * calling either.
 */
using System;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.AutoUpdate;

public class SingletonApp
{
    private readonly ILogger<SingletonApp> _logger;

    public SingletonApp(ILogger<SingletonApp> logger)
    {
        _logger = logger;
    }

    public void HandleSingletonApplication(Action onEnforced, Action onShutdown)
    {
    }
}
