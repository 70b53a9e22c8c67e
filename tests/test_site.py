import email
import glob
import os

import requests
from conftest import URL, add_hotel


def test_home_page_answers_with_the_layout():
    page = requests.get(URL + "/").text
    assert "Welcome to BELSANIA" in page
    assert 'class="current" href="/">Home</a>' in page and 'href="/Home/Login"' in page


def test_hotel_list_and_search_by_city():
    add_hotel("Alpha Inn", "Gomel")
    add_hotel("Beta Lodge", "Vitebsk")
    page = requests.get(URL + "/Hotel/Hotels").text
    assert "Alpha Inn" in page and "Beta Lodge" in page
    page = requests.get(URL + "/Hotel/Hotels", params={"search": "Gomel"}).text
    assert "Alpha Inn" in page and "Beta Lodge" not in page


def test_contact_form_mails_the_message():
    page = requests.post(URL + "/Home/SendMail", data={"name": "Olga", "email1": "olga@mail.test", "text": "Is there parking?"}).text
    assert "Message Has been Send Successfully" in page
    mails = [email.message_from_bytes(open(name, "rb").read()) for name in glob.glob(os.environ["MAIL_DIR"] + "/*")]
    assert [(mail["Subject"], mail.get_payload(decode=True).decode().strip()) for mail in mails] == [
        ("Name: Olga Email: olga@mail.test", "Is there parking?")]
