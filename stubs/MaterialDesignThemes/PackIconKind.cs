// Stand-in for package MaterialDesignThemes: the icon kinds the desktop names.
namespace MaterialDesignThemes.Wpf;

/// <summary>
/// Only the kinds named here are declared, whereas the package's PackIconKind holds thousands of
/// icon names.
/// </summary>
public enum PackIconKind
{
    AccountCircle, AccountGroup, AccountHardHat, AutoFix, Bell, BookOpenPageVariant, BookOpenVariant, CarCog,
    CardAccountDetails, ChevronDown, ChevronLeft, ChevronRight, ClipboardAccount, ClipboardAccountOutline,
    ClipboardCheck, CloseCircleOutline, CloudUpload, Cog, CurrencyUsd, Download, FaceManProfile, GraphOutline,
    HandCoinOutline, Home, InformationOutline, Invoice, Lock, Logout, MessageTextOutline, Office, PaymentMultiple,
    PencilBox, Plus, Printer, Send, Server, SitemapOutline, ViewGridOutline
}
