using System.Collections.Generic;
using System.Data.SqlClient;

namespace Telvotia.Import
{
    /// <summary>
    /// Collects the errors that an import reports row by row, so the caller can list them after
    /// the import.
    /// </summary>
    public class BledyImportuClass
    {
        public class BladImportu
        {
            public string m_strObiekt;
            public string m_strPola;
            public string m_strWartosci;
            public string m_strOpis;
        }

        public List<BladImportu> m_Lista = new List<BladImportu>();
        private SqlConnection _sqlConn;

        public void Init(SqlConnection conn)
        {
            _sqlConn = conn;
            m_Lista.Clear();
        }

        public void AddError(string strObiekt, string strPola, string strWartosci, string strOpis)
        {
            BladImportu blad = new BladImportu();
            blad.m_strObiekt = strObiekt;
            blad.m_strPola = strPola;
            blad.m_strWartosci = strWartosci;
            blad.m_strOpis = strOpis;
            m_Lista.Add(blad);
        }
    }
}
