/*
 * User record used both in IIntegration.UserInfoRecord requests and in the list UserInfoGetAll
 * returns. Its defaults give a new user door right "1", openDoorTime 1, no close delay, no local
 * UI right or double lock, gender "unknown", and an enabled local-time Valid window from
 * 2000-01-01 to 2037-12-31. The RightPlan list starts empty and grows only through AddRightPlan or
 * direct assignment. Counts, name, employeeNo, password and the verify and check flags have no
 * defaults.
 */
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IntegrationHV.Aggregates.Requests.UserInfo
{
    public class UserInfo : IUserInfo
    {

        public string belongGroup { get; set; }
        public bool closeDelayEnabled { get; set; } = false;
        public string doorRight { get; set; } = "1";
        public string employeeNo { get; set; }
        public int floorNumber { get; set; }
        public bool localUIRight { get; set; } = false;
        public short maxOpenDoorTime { get; set; } = 0;
        public string name { get; set; }
        public int numOfCard { get; set; }
        public int numOfFace { get; set; }
        public int numOfFP { get; set; }
        public int openDoorTime { get; set; } = 1;
        public string password { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so AddRightPlan can append at once; assigning
        /// null here would make AddRightPlan throw.
        /// </summary>
        public List<RightPlan> RightPlan { get; set; } = new List<RightPlan>();
        public int roomNumber { get; set; }
        public string userType { get; set; }
        /// <summary>
        /// Valid starts populated, so a user built with defaults is enabled for the whole 2000 to
        /// 2037 window.
        /// </summary>
        public Valid Valid { get; set; } = new Valid();
        public bool deleteUser { get; set; }
        public bool doubleLockRight { get; set; } = false;
        public string userVerifyMode { get; set; } // single card public card face...
        public bool checkUser { get; set; }// checar se existe o usuário
        public bool addUser { get; set; }//add usuário
        public string[] callNumbers { get; set; }
        public int[] floorNumbers { get; set; }
        public string gender { get; set; } = "unknown";

        /// <summary>
        /// Appends to RightPlan with no duplicate check, so adding the same door plan twice keeps
        /// both entries.
        /// </summary>
        public void AddRightPlan(RightPlan plan )
        {
            RightPlan.Add(plan);
        }
    }
    public class Valid : IValid
    {
        /// <summary>
        /// Both dates become strings once, when a Valid is created, through the FormatDateTime
        /// extension; the text layout depends on that extension.
        /// </summary>
        public string beginTime { get; set; } = new DateTime(2000, 1, 1).FormatDateTime();
        public bool enable { get; set; } = true;
        public string endTime { get; set; } = new DateTime(2037, 12, 31).FormatDateTime();
        public string timeType { get; set; } = "local";
    }
}
