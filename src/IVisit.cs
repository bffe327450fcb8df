/// <summary>
/// interface for visit
/// </summary>
public interface IVisit {
	/// <summary>
	/// Shift
	/// </summary>
	/// <returns>visit shift</returns>
	Common.Shift GetShift();

	/// <summary>
	/// date
	/// </summary>
	/// <returns>visit date</returns>
	System.DateTime GetDate();

	/// <summary>
	/// warning
	/// </summary>
	bool Warning { get; set; }
}
