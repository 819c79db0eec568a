// Stand-in for an NGUI add-on (not stock NGUI): UIScrollablePopupList, a UIPopupList whose item list scrolls. Same API.
public class UIScrollablePopupList : UIPopupList {
}
