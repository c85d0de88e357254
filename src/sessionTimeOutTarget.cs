/*
 * Countdown condition: "data" gives seconds, each update subtracts GameTime.deltaTime, and on
 * reaching zero the game ends with the configured result.
 */
using LitJson;
using System.Globalization;

public class sessionTimeOutTarget : sessionTarget {
    public sessionTimeOutTarget()
    {
        _type = sessionTarget.TargetType.time_out;
    }

    public override void initTarget( JsonData jsData )
    {
        base.initTarget(jsData);

        string ss = (string)jsData["data"];

        _argFloat = float.Parse(ss, CultureInfo.InvariantCulture);
    }

    public override int update(lgame game)
    {
        // Once reached, every later call returns 1 without finishing the game again.
        if (_get)
            return 1;

        // E.g. "2.5" with 0.5-second frames reaches zero on the fifth update.
        _argFloat -= GameTime.deltaTime;

        if (_argFloat <= 0)
        {
            _argFloat = 0;
            _get = true;
            if (result == sessionTarget.Result.failed)
            {
                lgameManager.instance().LGame.GameFinish(sceneBase.callType.failed, string.Empty);
                return 1;
            }
            else if (result == sessionTarget.Result.sucess)
            {
                lgameManager.instance().LGame.GameFinish(sceneBase.callType.success, string.Empty);
                return 1;
            }
            else
            {
                // Other results mark the target reached and return 0 on this call only.
                return 0;
            }
        }
        else
        {

            return 0;
        }
    }
}
