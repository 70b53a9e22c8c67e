import datetime

import requests
from conftest import URL, add_hotel, add_user, db, login


def test_hotel_page_shows_the_hotel_and_its_comments_newest_first_and_no_forms_to_a_visitor():
    hid = add_hotel("Lake House", "Pinsk")
    for text in ("First stay", "Second stay"):
        db("INSERT INTO Comments (hid, cid, rating, firstName, lastName, comment1, date)"
           " VALUES (?, 1, 5, 'Ann', 'Lee', ?, '01/02/26')", hid, text)
    page = requests.get(URL + "/Hotel/Reservation/%d" % hid).text
    assert "Lake House" in page and "Quiet rooms" in page and "Content/SiteImages/hotel3.jpg" in page
    assert page.index("Second stay") < page.index("First stay")
    assert "<form" not in page and "Log in</a> to reserve" in page


def hotel_page(username):
    hid, uid = add_hotel(username + " Inn", "Grodno"), add_user(username)
    session = login(username)
    page = session.get(URL + "/Hotel/Reservation/%d" % hid).text
    return session, page, hid, uid


def test_reservation_is_stored_and_leads_back_to_the_hotel():
    session, page, hid, uid = hotel_page("vera")
    form = {"Id": hid, "Name": "Vera", "Date1": "2027-01-05", "Date2": "2027-01-08", "Children": "1",
            "Adults": "2", "Message": "Late arrival"}
    assert all('name="%s"' % name in page for name in form)
    r = session.post(URL + "/Hotel/Reserve", data=form, allow_redirects=False)
    assert r.headers["Location"] == "/Hotel/Reservation/%d" % hid
    assert db("SELECT cid, name, checkin, checkout, children, adults, message FROM Reservations WHERE hid = ?", hid) == [
        (uid, "Vera", "2027-01-05", "2027-01-08", 1, 2, "Late arrival")]


def test_comment_is_stored_with_todays_date_and_shows_on_the_hotel_page():
    session, page, hid, uid = hotel_page("ivan")
    form = {"Id": hid, "com.comment1": "Lovely view", "rating": "4"}
    assert all('name="%s"' % name in page for name in form)
    page = session.post(URL + "/Hotel/Comment", data=form).text
    today = datetime.date.today().strftime("%m/%d/%y")
    assert db("SELECT cid, firstName, lastName, comment1, rating, date FROM Comments WHERE hid = ?", hid) == [
        (uid, "Ann", "Lee", "Lovely view", 4, today)]
    assert "Lovely view" in page
