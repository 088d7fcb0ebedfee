/*
 * Plain record naming one statistic by id and name, with its database and container ids and an
 * IsDelta flag, all held in settable properties.
 */
namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    public class StatisticName_AWR
    {
        #region Constructor(s)
        public StatisticName_AWR() { }
        #endregion




        #region Property (ies)
        public decimal DBID { get; set; }

        public decimal STAT_ID { get; set; }

        public string STAT_NAME { get; set; }

        public decimal CON_DBID { get; set; }

        public decimal CON_ID { get; set; }

        public bool IsDelta { get; set; }
        #endregion
    }
}
