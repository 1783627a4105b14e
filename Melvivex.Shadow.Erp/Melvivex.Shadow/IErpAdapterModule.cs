/*
 * Contract for a module that reports which accounting package it adapts and exposes an Initialize
 * step.
 */
using DORSANO.Sync.Contracts;
using System.Reflection;
using System.Windows;
using System;

namespace Melvivex.Shadow
{
    public interface IErpAdapterModule
    {
        AccountingPackageType AccountingPackageAdapter { get; }
        void Initialize();
    }
}
