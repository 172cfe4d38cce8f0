namespace IntegrationHV.Aggregates.Requests.FDLib.Record
{
    public class FaceDataRecordRequest : IFaceDataRecordRequest
    {
        public string address { get; set; }
        public string bornTime { get; set; }
        public string caseInfo { get; set; }
        public string certificateNumber { get; set; }
        public string certificateType { get; set; }
        public string city { get; set; }
        public string customInfo { get; set; }
        public string faceLibType { get; set; }
        public string faceURL { get; set; }
        public string FDID { get; set; }
        public string FPID { get; set; }
        public string gender { get; set; }
        public string modelData { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public bool? transfer { get; set; }
    }
}
