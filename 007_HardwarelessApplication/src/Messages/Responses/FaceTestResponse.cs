/*
 * Maps a face quality check reply through System.Text.Json. JsonPropertyName binds each property
 * to a snake_case key. The reply holds a success flag, integer scores for bounds, centering, pose
 * and sharpness, and a list of coded errors.
 */
using System.Text.Json.Serialization;

namespace Hardwareless.Application.Messages.Responses
{
    public class FaceTestResponse
    {
        [JsonPropertyName("scores")]
        public Scores Scores { get; set; }

        [JsonPropertyName("success")]
        public bool Success { get; set; }

        [JsonPropertyName("errors")]
        public List<FaceError> Errors { get; set; }
    }

    public class Scores
    {
        [JsonPropertyName("bounds_width")]
        public int BoundsWidth { get; set; }

        [JsonPropertyName("horizontal_center_offset")]
        public int HorizontalCenterOffset { get; set; }

        [JsonPropertyName("vertical_center_offset")]
        public int VerticalCenterOffset { get; set; }

        [JsonPropertyName("center_pose_quality")]
        public int CenterPoseQuality { get; set; }

        [JsonPropertyName("sharpness_quality")]
        public int SharpnessQuality { get; set; }
    }

    public class FaceError
    {
        [JsonPropertyName("code")]
        public int Code { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }
    }

}
