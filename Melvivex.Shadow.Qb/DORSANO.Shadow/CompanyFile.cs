/*
 * Plain data holder for a company id, its location and an optional last restore time.
 */
using System;

namespace DORSANO.Shadow
{
  public class CompanyFile
    {
    public string CompanyId { get; set; }
    public string Location { get; set; }
    public DateTime? LastRestoreTime { get; set; }
    }
}
