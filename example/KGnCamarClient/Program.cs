using System;
using KGnCamarBD;

namespace KGnCamarClient
{
    // Does what the COM host (a VB or Delphi program) does with KGnCamar.
    // Arguments: address user password "SQL text"
    public static class Program
    {
        public static int Main(string[] args)
        {
            KGnCamar camar = new KGnCamar();
            camar.Set_Appserver(args[0], "KGnCamarWCF");

            object dataOut;
            string error;
            int login = camar.ProgramLogin(new object[] { args[1], args[2] }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);
            // Any login result other than 0 skips the calls below and becomes the exit code.
            if (login == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + camar.BuscarFechaServidor());
                object sqlOut;
                camar.EjecutarSQL(new object[] { args[3] }, out sqlOut, out error);
                // sqlOut is cast to object[], so the SQL call must hand back an array.
                Console.WriteLine("EjecutarSQL: " + string.Join(", ", (object[])sqlOut) + " " + error);
            }
            camar.Dispose();
            return login;
        }
    }
}
