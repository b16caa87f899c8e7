/*
 * Audit view contract: main and results storages, a from/to range, and a refresh that returns a
 * table.
 */
using System;
using System.Data;
using Halos.Data;

namespace Halos.AuditTrail
{
    internal interface IAuditTrail
    {
        IStorage Storage { get; set; }
        IStorage ResultsStorage { get; set; }

        DateTime dtFrom { get; set; }
        DateTime dtTo { get; set; }

        DataTable RefreshDataGrid();
    }
}
