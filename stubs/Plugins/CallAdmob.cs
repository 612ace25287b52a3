// Stand-in for the AdMob wrapper: the plain ad stand-in of CallAdvert.
public class CallAdmob : CallAdvert
{
}
