/*
 * One holiday entry, with name and date as unchecked strings, batched in HolidayAddRequest.
 */
namespace MilaVan.Domain.Requests.RequestHolidaysAdd;

public interface IHolidayAddData
{
    string name { get; set; }
    string date { get; set; }
}

public class HolidayAddData : IHolidayAddData
{
    public string name { get; set; }
    public string date { get; set; }
}
