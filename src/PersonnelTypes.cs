/// <summary>
/// The club staff. The numbers are the server's personnel_type values (1 to 8), the same numbers
/// DataManager.AVAILABLEPERSONNEL lists; NONE is a staff modal with no staff member shown.
/// </summary>
public enum PersonnelTypes
{
    NONE = 0,
    PRESIDENT = 1,
    SPORTING_DIRECTOR = 2,
    FINANCIAL_DIRECTOR = 3,
    ASSISTANT_MANAGER = 4,
    PHYSIO = 5,
    STADIUM_MANAGER = 6,
    YOUTH_ACADEMY_COACH = 7,
    SECRETARY = 8
}
