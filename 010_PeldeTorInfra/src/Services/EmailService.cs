/*
 * Implements IEmailService; the class holds only an empty constructor.
 */
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Infra.Services
{
	public class EmailService : IEmailService
	{
		public EmailService()
		{

		}
	}
}
