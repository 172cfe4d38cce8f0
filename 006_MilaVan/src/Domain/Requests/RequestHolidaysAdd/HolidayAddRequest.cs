/*
 * Batch of holidays for RequestHolidayAdd; the list isn't created here, so it is null until
 * assigned.
 */
namespace MilaVan.Domain.Requests.RequestHolidaysAdd;

public interface IHolidayAddRequest
{
    List<HolidayAddData> holidays { get; set; }
}

public class HolidayAddRequest : IHolidayAddRequest
{
    public List<HolidayAddData> holidays { get; set; }
}
