/*
 * Wraps a delegate as an Android BroadcastReceiver; each OnReceive call passes its context and
 * intent unchanged to the stored action.
 */
using Android.Content;
using System;

namespace App.Droid.Utils
{
 
    public class ActionReceiver : BroadcastReceiver
    {
        Action<Context, Intent> action;

        public ActionReceiver(Action<Context, Intent> action)
        {
            this.action = action;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            this.action(context, intent);
        }
    }

}
