// Stand-in for the Tencent GDT ad wrapper: the plain ad stand-in of CallAdvert.
public class CallTxgdt : CallAdvert
{
}
