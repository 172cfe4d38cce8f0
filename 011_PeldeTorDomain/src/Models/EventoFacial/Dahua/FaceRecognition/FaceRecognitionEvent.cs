/*
 * Models a Dahua face-recognition event: base event info, a UID, candidate matches that each pair
 * a Person with a nullable similarity, and the detected face's attributes such as sex, age,
 * feature strings and mask. Candidates and Face may be null.
 */
using System.Collections.Generic;

namespace PeldeTor.Domain.Models.EventoFacial.Dahua.FaceRecognition
{
    public class Candidate
    {
        public Person Person { get; set; }
        public int? Similarity { get; set; }  
    }

    public class Face
    {
        public string Sex { get; set; }
        public int? Age { get; set; }
        public List<string> Feature { get; set; }
        public int? Eye { get; set; }
        public int? Mouth { get; set; }
        public int? Mask { get; set; }
        public int? Beard { get; set; }
    }

    /**
     * Descrição da Classe: Evento do reconhecimento facial dahua
     */
    public class FaceRecognitionEvent
    {
        public EventoBaseInfo EventoBaseInfo { get; set; }
        public string UID { get; set; }
        public List<Candidate>? Candidates { get; set; }
        public Face? Face { get; set; }
    }
}
