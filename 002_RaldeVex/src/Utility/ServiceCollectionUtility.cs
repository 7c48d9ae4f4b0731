/*
 * Holds one service provider for static lookups. InitServices must run before Resolve, which casts
 * GetService's result and so returns null for an unregistered reference type.
 */
using System;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Pages;
using elvotor;

namespace RaldeVex.Utility
{
    public static class ServiceCollectionUtility
    {
        static IServiceProvider services;

        public static void InitServices(IServiceProvider provider) => services = provider;

        public static TResult Resolve<TResult>() => (TResult)services.GetService(typeof(TResult));
    }
}
