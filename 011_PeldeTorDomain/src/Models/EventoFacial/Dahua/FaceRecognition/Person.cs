/*
 * Describes the person inside a face-recognition candidate: identifiers, group, name, birthday,
 * sex, location and certificate details, all held as strings.
 */
namespace PeldeTor.Domain.Models.EventoFacial.Dahua.FaceRecognition
{
    public class Person
    {
      public string UID { get; set; }
      public string GroupID { get; set; }
      public string Name { get; set; }
      public string Birthday { get; set; }
      public string Sex { get; set; }
      public string Country { get; set; }
      public string Province { get; set; }
      public string City { get; set; }
      public string CertificateType { get; set; }
      public string ID { get; set; }      
    }

}
