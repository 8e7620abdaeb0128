/*
 * Sets the shared contract for report builders: each is a QuestPDF document that has a name, is
 * disposable, takes school, staff, group, term, campaign and logo data, holds named boolean
 * options, and exports to a file, a stream, images or XPS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Academics.ViewModels.Branches.Groups;
using Microsoft.AspNetCore.Http;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public interface IPdfBuilder : IDocument, IHaveName, IDisposable
{
    string ModelName { get; }

    void Export(Uri filePath, CancellationToken token);
    Task Export(Stream stream, CancellationToken token = default);
    byte[] GetImage();
    /// <summary>
    /// Yields images asynchronously, one byte array each, and accepts a cancellation token.
    /// </summary>
    IAsyncEnumerable<byte[]> GetImages(CancellationToken token = default);
    Task GetXps(Stream stream, CancellationToken token);
    Stream Stream();
    /// <summary>
    /// These overloads return the base interface, so further chained calls reach derived builder
    /// methods only after a cast.
    /// </summary>
    IPdfBuilder With(byte[] logo);
    IPdfBuilder With(SchoolModel school);
    IPdfBuilder With(StaffModel staff);
    IPdfBuilder With(GroupModel group);
    IPdfBuilder With(TermModel term);
    IPdfBuilder With(CampaignModel campaign);
    IPdfBuilder SetOption(string name, bool value);
    /// <summary>
    /// Reads options from an ASP.NET Core query collection.
    /// </summary>
    IPdfBuilder SetOption(IQueryCollection options);
    /// <summary>
    /// If the caller gives no defaultValue, it is true.
    /// </summary>
    bool GetOption(string name, bool defaultValue = true);
}
