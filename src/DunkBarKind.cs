/// <summary>
/// Where the dunk power bar is drawn: in the header or on the controller. DunkBarUI forces
/// Controller at Start.
/// </summary>
public enum DunkBarKind {
	Header,
	Controller
}
