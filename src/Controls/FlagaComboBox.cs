/*
 * Fills a combo box with the fl__Flagi rows whose flg_IdGrupy equals a stored group number, sorted
 * by flg_Text, with flg_Id as the value and flg_Text as the text, through the base
 * FillWithQueryEx. Call SetRodzajFlagi before any fill method, because each fill reads
 * _nRodzajFlagi when it builds its query. If it is never called, the group stays 0. The three fill
 * methods differ only in the two label strings they pass.
 */
using System.Linq;

namespace Telvotia.Controls
{
    public class FlagaComboBox : BriralorDBComboBox
    {
        /// <summary>
        /// Group number spliced into the where clause of every fill query.
        /// </summary>
        private int _nRodzajFlagi;

        public FlagaComboBox()
            : base()
        {
            _nRodzajFlagi = 0;
        }

        public void SetRodzajFlagi(int nRodzajFlagi)
        {
            _nRodzajFlagi = nRodzajFlagi;
        }

        public override void Fill()
        {
            // Passes "(dowolna)" and "(brak)" as the two label arguments, and flg_Numer as an
            // extra column.
            FillWithQueryEx("select flg_Id,flg_Text,flg_Numer from fl__Flagi where flg_IdGrupy = " +
                            _nRodzajFlagi +
                            " ORDER by flg_Text ",
                            "flg_Id", "flg_Text",
                            "(dowolna)", "(brak)",
                            "flg_Numer"                            
                            );

        }

        public void FillBezDowolnego()
        {
            FillWithQueryEx("select flg_Id,flg_Text,flg_Numer from fl__Flagi where flg_IdGrupy = " +
                            _nRodzajFlagi +
                            " ORDER by flg_Text ",
                            "flg_Id", "flg_Text",
                            "", "",
                            "flg_Numer"                            
                            );
        }

        public void FillBezDowolnegoBrak()
        {
            // Same query as Fill, but only the "(brak)" label is kept.
            FillWithQueryEx("select flg_Id,flg_Text,flg_Numer from fl__Flagi where flg_IdGrupy = " +
                            _nRodzajFlagi +
                            " ORDER by flg_Text ",
                            "flg_Id", "flg_Text",
                            "", "(brak)",
                            "flg_Numer"                            
                            );
        }

        public override string GetSpecialTag()
        {
            return "#FLAGA#";
        }
    }
}
