/*
 * Holds one person's number, name and age, and builds the fixed sample list that the JSON handler
 * sorts and pages through.
 */
using System.Collections.Generic;

namespace Json
{
    public class People
    {
        private int PNum_;
        private string pName_;
        private string pAge_;

        public int PNum
        {
            get { return PNum_; }
            set { PNum_ = value; }
        }

        public string PName
        {
            get { return pName_; }
            set { pName_ = value; }
        }
        public string PAge
        {
            get { return pAge_; }
            set { pAge_ = value; }
        }


        public List<People> getPeople()
        {
            List<People> p = new List<People>();
            // The loop runs i from 1 to 14, so it makes fourteen people, for example PNum 3 with
            // PName jake3 and PAge Age3.
            for (int i = 1; i < 15; i++)
            {
                p.Add(new People { PNum=i,PName="jake"+i,PAge="Age"+i});
            }
            return p;
        }
    }
}
