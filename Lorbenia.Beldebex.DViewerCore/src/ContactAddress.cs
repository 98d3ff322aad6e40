/// <summary>
/// Mutable holder for one postal and contact record: street, city, region, postal code and country,
/// plus phone, email and fax. Each value is read and replaced through its own get and set pair. No
/// method checks or formats a value, so any of them may be null, empty or free text.
/// </summary>
internal sealed class ContactAddress {
    private string street;
    private string city;
    private string region;
    private string postalCode;
    private string country;
    private string phone;
    private string email;
    private string fax;
    /// <summary>
    /// Leaves every field null until its setter runs; getters return null rather than empty strings
    /// for unset parts.
    /// </summary>
    public ContactAddress() {
    }
    public string GetStreet() {
        return street;
    }
    public void SetStreet(string value) {
        street = value;
    }
    public string GetCity() {
        return city;
    }
    public void SetCity(string value) {
        city = value;
    }
    public string GetRegion() {
        return region;
    }
    public void SetRegion(string value) {
        region = value;
    }
    public string GetPostalCode() {
        return postalCode;
    }
    public void SetPostalCode(string value) {
        postalCode = value;
    }
    public string GetCountry() {
        return country;
    }
    public void SetCountry(string value) {
        country = value;
    }
    public string GetPhone() {
        return phone;
    }
    public void SetPhone(string value) {
        phone = value;
    }
    public string GetEmail() {
        return email;
    }
    public void SetEmail(string value) {
        email = value;
    }
    public string GetFax() {
        return fax;
    }
    public void SetFax(string value) {
        fax = value;
    }
}
