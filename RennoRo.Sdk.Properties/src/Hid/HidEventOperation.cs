/*
 * Streams HID input reports with matching usages from all HID channels of the device's current
 * connections. It converts each report's data and emits a new Context that holds only the result
 * under the destination name; the incoming context is ignored.
 */
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Properties.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json.Nodes;
using UsageList = System.Collections.Generic.IReadOnlyList<RennoRo.Sdk.Comm.Hid.Usage>;

namespace RennoRo.Sdk.Properties.Hid;

class HidEventOperation : IOperation
{
    readonly UsageList usages;
    readonly IByteConverter converter;
    readonly string dst;

    public HidEventOperation(UsageList usages, IByteConverter convert, string dst)
    {
        this.usages = usages;
        converter = convert;
        this.dst = dst;
    }

    public bool Matches(Report report) =>
        usages.Contains(report.Usage);

    /// <summary>
    /// Whenever the connection list changes, Switch drops the previous channels' report streams and
    /// merges the new ones; reports whose conversion is null are dropped.
    /// </summary>
    public IObservable<Context> Perform(Context ctx, IDevice device) =>
           device.ConnectionList
                 .Select(currentConnections =>
                                    currentConnections.SelectChannel<IHidChannel>()
                                                                .Select(channel => channel.InputReports)
                                                                .Merge())
                 .Switch()
                 .Where(Matches)
                 .Select(inputReport => converter.Deserialize(inputReport.Data))
                 .WhereNotNull()
                 .Select(res => new Context { { dst, res } });

    public virtual IEnumerable<IOperation> Flatten()
    {
        yield return this;
    }
}
