/*
 * Friend-list entry holding a friend identifier, creation time, remark name and group name, each a
 * plain field-backed property.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.Entity
{
    public class Friends
    {
        private string _Friend;
        public string Friend
        {
            get { return _Friend; }
            set { _Friend = value; }
        }

        private DateTime _CreateTime;
         /// <summary>
         /// MongoDB stores the time as UTC and, with Kind set to Local, converts it to local time
         /// when the document is read back.
         /// </summary>
         [BsonDateTimeOptions(Kind = DateTimeKind.Local)]
         public DateTime CreateTime
         {
            get { return _CreateTime; }
            set { _CreateTime = value; }
         }

         private string _RemarkName;
         public string RemarkName
         {
             get { return _RemarkName; }
             set { _RemarkName = value; }
         }

         private string _GroupName;
         public string GroupName
         {
             get { return _GroupName; }
             set { _GroupName = value; }
         }
    }
}
