/*
 * Opens or closes the manager's item window and waits for it to report IsFinished before ending.
 */
using UnityEngine;

namespace ADV
{
	public class ScriptItemWindow : ScriptBase
	{
        enum EParam : int
        {
            eITEMID = 0, 
            eONOFF,
            eKIND,
        }

        public ScriptItemWindow()
			:base()
		{

		}

        public override void Init( string[] param, bool skip )
        {
            int itemid = GetInt(param, (int)EParam.eITEMID, -1);
            int kind = GetInt(param, (int)EParam.eKIND, 0);
            // Defaults to 1, so an empty parameter opens the window; zero or a negative value
            // closes it.
            int onoff = GetInt(param, (int)EParam.eONOFF, 1);

            if( 0 < onoff )
            {
                // The skip flag is passed to the window as well as ending the command here.
                Manager.ItemWnd.Open( itemid, kind, skip );
            }
            else
            {
                Manager.ItemWnd.Close( skip );
            }

            // A skipped command ends at once without waiting for IsFinished.
            if( skip )
            {
                End();
            }
        }

        protected override void Update()
        {
            if( Manager.ItemWnd.IsFinished )
            {
                End();
            }
        }
	}
}
